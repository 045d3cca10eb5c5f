/*
 * Describes an image-process method and builds all such descriptions by reflection. The enumerator
 * scans this assembly for types marked with the category attribute and takes their attributed
 * methods in metadata-token order. Each method becomes a descriptor holding its class name, return
 * type, display names, a key made from the method name and one definition for each parameter. Each
 * parameter gets a default-value text and a getter factory chosen from its type and attributes,
 * and a parameter it cannot classify makes the whole enumeration throw.
 */
using System.Linq;
using System.Reflection;
using ImageInterface;

namespace ImageProcess;

public class ImageProcessMethod(
    string methodClassName,
    Type returnValueType, 
    ImageProcessMethodDisplayNames displayNames, 
    ImageProcessMethodKey key,
    ImageProcessParameterDefinition[] parameters)
{
    public string MethodClassName => methodClassName;
    
    public Type ReturnValueType => returnValueType;

    public ImageProcessMethodDisplayNames DisplayNames => displayNames;
    
    public ImageProcessMethodKey Key => key;

    public ImageProcessParameterDefinition[] Parameters => parameters;
}

public class ImageProcessMethodDisplayNames(string methodGroupDisplayName, string methodParametersName)
{
    public string MethodParametersName { get; } = methodParametersName;
    
    public string MethodGroupDisplayName { get; } = methodGroupDisplayName;
}

public static class ImageProcessMethodEnumerator
{
    /// <summary>
    /// Only attributes declared directly on a type or method count, because inherit is false.
    /// Static, instance, public and non-public methods are all considered.
    /// </summary>
    public static ImageProcessMethodGroup[] EnumerateMethodGroups() =>
        typeof(ImageProcessMethodEnumerator).Assembly.GetTypes()
            .Where(type => type.IsDefined(typeof(ImageProcessCategoryAttribute), false))
            .Select(type =>
            {
                // Guards the non-null result for the compiler; the Where above has already
                // required the attribute.
                var category = type.GetCustomAttribute<ImageProcessCategoryAttribute>(false);
                if (category is null)
                {
                    throw new InvalidOperationException();
                }
                return new ImageProcessMethodGroup(category.CategoryDisplayName, category.Order, 
                    type
                        .GetMethods(BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .Where(method => method.IsDefined(typeof(ImageProcessAttribute), false))
                        .OrderBy(method => method.MetadataToken)
                        .Select(CreateImageProcessMethod).ToArray());
            }).ToArray();

    private static ImageProcessMethod CreateImageProcessMethod(MethodInfo method)
    {
        var attribute = method.GetCustomAttribute<ImageProcessAttribute>(false);
        var imageProcessAttribute = attribute ?? throw new InvalidOperationException();
        var displayNames = imageProcessAttribute.GetMethodDisplayNames();
        var parameters = method.GetParameters().Select(parameter =>
        {
            var (defaultValueText, parameterGetterFactory) = GetDefaultValueTextAndFactory(parameter);
            var parameterInfo = new ImageProcessParameterInfo(parameter.ParameterType,
                parameter.Name ?? string.Empty, defaultValueText);
            return new ImageProcessParameterDefinition(parameterInfo, parameterGetterFactory);
        }).ToArray();
        // The class name falls back to an empty string when there is no declaring type, and the
        // key is built from the bare method name.
        return new ImageProcessMethod(method.DeclaringType?.Name ?? "", method.ReturnType,  displayNames, 
            new ImageProcessMethodKey(method.Name), parameters);
    }

    /// <summary>
    /// Checks run in order and the first match wins, so a MatWrapper, Scalar or ROI-decider
    /// parameter never reaches the attribute checks below.
    /// </summary>
    private static (string DefaultValueText, INewParameterGetterFactory ParameterGetterFactory ) GetDefaultValueTextAndFactory(ParameterInfo parameter)
    {
        if (new[] { typeof(MatWrapper) }.Contains(parameter.ParameterType))
        {
            // The flag records whether the parameter carries ImageReferenceAttribute.
            return (string.Empty, new NewParameterGetterFactoryReference(parameter.ParameterType,
                parameter.GetCustomAttribute<ImageReferenceAttribute>() is not null));
        }

        if (parameter.ParameterType == typeof(OpenCvSharp.Scalar))
        {
            return (string.Empty, new NewParameterGetterFactoryScalar());
        }

        if (parameter.ParameterType == typeof(IImageProcessParameterRoiDecider))
        {
            return (string.Empty, new NewParameterGetterFactoryRoiDecider());
        }

        if (parameter.GetCustomAttribute<ImageNumericParameterAttribute>(false) is { } numericParameterAttribute)
        {
            // The invariant culture gives the default 0.5 the text "0.5" on every system locale.
            var defaultValueText =
                numericParameterAttribute.DefaultValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
            // An int parameter gets a decimal style with 0 places; any other type with the numeric
            // attribute gets a double style.
            ControlExtensions.INumericalValueStyle valueStyle =
                parameter.ParameterType == typeof(int)
                    ? new ControlExtensions.NumericalDecimalStyle(0)
                    : new ControlExtensions.NumericalDoubleStyle();
            return (defaultValueText,
                new NewParameterGetterFactoryNumeric(valueStyle,
                    numericParameterAttribute.Increment,
                    new ControlExtensions.Range<double>(
                        numericParameterAttribute.Min, 
                        numericParameterAttribute.Max), numericParameterAttribute.DefaultValue));
        }

        if (parameter.GetCustomAttribute<ImageEnumParameterAttribute>(false) is { } enumParameterAttribute &&
            parameter.ParameterType.IsEnum)
        {
            // The default text has the form "TypeName.Value". An enum attribute on a parameter
            // that is not an enum type falls through to the exception below.
            return ($"{parameter.ParameterType.Name}.{enumParameterAttribute.EnumValue}",
                new NewParameterGetterFactoryEnum(parameter.ParameterType));
        }

        // Any other parameter type fails the whole EnumerateMethodGroups call.
        throw new NotSupportedException();
    }
}
