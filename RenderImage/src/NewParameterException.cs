/*
 * Exception that carries only a message, handed to Exception.
 */
namespace RenderImage;

public class NewParameterException(string message) : Exception(message);
