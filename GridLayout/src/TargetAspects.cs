namespace GridLayout;

/// <summary>
/// The cell aspects (width / height) the aspect layout aims at when no names are set.
/// </summary>
public static class TargetAspects
{
    public sealed class TargetAspectW1H1 : ITargetAspect
    {
        public double Aspect => 1.0;
        public string Name => "1:1";
    }

    public sealed class TargetAspectW4H3 : ITargetAspect
    {
        public double Aspect => 4.0 / 3.0;
        public string Name => "4:3";
    }
}
