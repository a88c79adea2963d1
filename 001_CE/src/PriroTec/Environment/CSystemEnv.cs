using System.Reflection;

namespace CE.PriroTec.Environment
{
    public class CSystemEnv
    {
        private CSystemEnv()
        { }

        /// <summary>
        /// Returns the full path of the first module of the assembly.
        /// </summary>
        public static string GetExecutablePath(Assembly asm)
        {
            // Never returns null: a null assembly or one without modules gives an empty string.
            if (asm != null)
            {
                Module[] modArray = asm.GetModules();
                if (modArray.Length > 0)
                    return modArray[0].FullyQualifiedName;
            }
            return "";
        }
    }
}
