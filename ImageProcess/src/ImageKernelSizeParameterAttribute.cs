/*
 * Numeric parameter metadata with default 3, step 2 and minimum 1, so sizes run 3, 5, 7.
 */
namespace ImageProcess;

public class ImageKernelSizeParameterAttribute() : ImageNumericParameterAttribute(3, 2, 1, int.MaxValue);
