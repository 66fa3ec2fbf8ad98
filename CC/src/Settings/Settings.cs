using System;

namespace CC.Settings
{
    /// <summary>
    /// The settings document that SaveSettings builds; it carries no values.
    /// </summary>
    public class Settings
    {
    }
}
