/*
 * Defines two attributes that tag classes and structs with a name and a version, plus a lookup
 * that finds a type's aClass tag by name. Both attributes can be applied several times to the same
 * type, and both constructors set version to 1. The name can only be read through GetName.
 */
using System;

namespace CE.PriroTec.InfoAttribute
{
    /// <summary>
    /// Attributklasse fuer Authorinformationen
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public class aAuthor : Attribute
    {
        /// <summary>
        /// As a public field it can be set where the attribute is applied, e.g. version = 2, which
        /// replaces the constructor's 1.
        /// </summary>
        public double version;

        private String name;

        /// <summary>
        /// Authordaten setzen
        /// </summary>
        /// <param name="name">Name</param>
        public aAuthor(string name)
        {
            this.name = name;
            version = 1;
        }
        /// <summary>
        /// Authordaten holen
        /// </summary>
        /// <returns>Name</returns>
        public string GetName()
        {
            return name;
        }
    }

    /// <summary>
    /// Attributklasse fuer Klasseninformationen
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public class aClass : Attribute
    {
        public double version;

        private String name;

        /// <summary>
        /// Klasseninformationen setzen
        /// </summary>
        /// <param name="name">Klassenname</param>
        public aClass(string name)
        {
            this.name = name;
            version = 1;
        }

        /// <summary>
        /// Klasseninformationen holen
        /// </summary>
        /// <returns>Klassenname</returns>
        public string GetName()
        {
            return name;
        }
    }

    /// <summary>
    /// Klasse zur Verwaltung von InfoAtrribute Klassen
    /// </summary>
    public class CCEInfoAttribute
    {
        /// <summary>
        /// Sucht bei einem Type einem Attribut mit dem Namen sAttrName und gibt dies (wenn gefunden) zurueck.
        /// </summary>
        /// <param name="t">Type</param>
        /// <param name="sAttrName">AttributeName</param>
        /// <returns>Klassenattribut</returns>
        public static Attribute GetAttributeByName(Type t, string sAttrName)
        {
            Attribute aRes = null;
            Attribute[] attributes = Attribute.GetCustomAttributes(t);
            if (attributes != null)
            {
                System.Collections.IEnumerator e = attributes.GetEnumerator();
                // The loop also stops at the first null entry and does not break on a match. If
                // several aClass attributes carry the same name, the last one in the array wins.
                while (e.MoveNext() && e.Current != null)
                {
                    Attribute att = (Attribute)e.Current;
                    // Only aClass attributes take part; an aAuthor with the requested name is
                    // ignored. string.Compare is case-sensitive, so asking CNckNavigation for
                    // "CNckNavigation" finds its tag, but "cncknavigation" returns null.
                    aClass attClass = att as aClass;
                    if (attClass != null && string.Compare(attClass.GetName(), sAttrName) == 0)
                        aRes = att;
                }
            }
            return aRes;
        }
    }
}
