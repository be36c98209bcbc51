/*
 * Attribute that carries a colour string, set once through the constructor and read-only
 * afterwards.
 */
using System;

namespace Infra.Attributes
{
    public class ColorAttribute : Attribute
    {
        public string Color { get; private set; }

        public ColorAttribute(string color)
        {
            this.Color = color;
        }
    }
}
