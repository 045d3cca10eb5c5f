/*
 * Numeric parameter metadata with default 3, step 1, minimum 1 and maximum int.MaxValue.
 */
namespace ImageProcess;

public class ImagePositiveIntParameterAttribute() : ImageNumericParameterAttribute(3, 1, 1, int.MaxValue);
