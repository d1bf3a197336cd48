/*
 * Carries the chosen button as an integer in the selectedButton element, using the numbers defined
 * by the enum.
 */
using System;
using System.Xml.Serialization;

namespace EvmeRa.WPF.Model
{
    [Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [XmlRootAttribute(Namespace="", IsNullable=false)]
    public class generalResult {

        [XmlElement("selectedButton")]
        public int _selectedButton = -1;

        public enum Buttons
        {
            notSetYet = -1,
            signIn = 0,
            serial = 1,
            trial = 2,
            close = 3,
            ok = 4,
            cancel = 5,
            yes = 6,
            no = 7,
            logOut = 8,
            
        }
    }
}
