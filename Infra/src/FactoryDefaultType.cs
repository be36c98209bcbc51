namespace Infra
{
    /// <summary>
    /// Kinds of factory default the robot performs; the value is the byte sent with the
    /// Factory_default message and is stored as FactoryDefaultType in the statistics, so keep the
    /// order fixed.
    /// </summary>
    public enum FactoryDefaultType
    {
        Factory_default_software,
        Factory_default_hardware,
        Factory_default_out_of_the_box,
        Factory_default_erase,
        Factory_default_release,
        Software_upgrade,
    }
}
