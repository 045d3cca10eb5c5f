/*
 * Immutable status pairing a processing flag with an error message, created only through its three
 * factory methods.
 */
namespace RenderImage;

public class ImageProcessStatus
{
    private readonly bool _processing;
    private readonly string _errorMessage;

    public ImageProcessStatus(bool processing, string errorMessage)
    {
        _processing = processing;
        _errorMessage = errorMessage;
    }

    public bool Processing => _processing;

    public string ErrorMessage => _errorMessage;

    /// <summary>
    /// Gives the same value as CreateProcessing (processing true, empty message), so the two states
    /// can't be told apart from the status alone.
    /// </summary>
    public static ImageProcessStatus CreateBeforeProcess()
    {
        return new ImageProcessStatus(true, "");
    }

    public static ImageProcessStatus CreateProcessing()
    {
        return new ImageProcessStatus(true, "");
    }

    /// <summary>
    /// The only factory that sets Processing to false; the message becomes ErrorMessage.
    /// </summary>
    public static ImageProcessStatus CreateAfterProcess(string message)
    {
        return new ImageProcessStatus(false, message);
    }
}
