namespace ControlExtensions;

public interface INumericalValueStyle
{
    double Round(double targetValue);
    string ValueToString(double value);
}
