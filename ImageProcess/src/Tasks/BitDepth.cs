/*
 * Lists matrix element depths, from 8-bit unsigned to 64-bit floating point.
 */
using OpenCvSharp;

namespace ImageProcess
{
    public enum BitDepth
    {
        CV_8U,
        CV_8S,
        CV_16U,
        CV_16S,
        CV_32S,
        CV_32F,
        CV_64F,
    }
}
