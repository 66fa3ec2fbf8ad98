using System;

namespace CC
{
    /// <summary>
    /// A combo-box entry: a value shown as its text. In namespace CC, where both the status dialog
    /// (CC.manage) and the profile page (CC.Personal.control) find it.
    /// </summary>
    public class itemEx
    {
        private string text;

        public itemEx(string value, string text)
        {
            Value = value;
            this.text = text;
        }

        public object Value { get; set; }

        public override string ToString()
        {
            return text;
        }
    }
}
