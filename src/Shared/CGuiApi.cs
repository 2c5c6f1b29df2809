using System;
using System.Windows.Forms;

namespace Shared
{
    /// <summary>
    /// Customisation of a form's texts for the user's language.
    /// </summary>
    public class CGuiApi
    {
        /// <summary>
        /// Applies the customised texts of an assembly's form. Only the default language is
        /// installed, whose texts are the form's own, so the form stays as it is.
        /// </summary>
        /// <returns>1 on success, -1 with the reason.</returns>
        public int CustomiseUI(string sAssemblyName, ref Form roForm, ref string rsErr)
        {
            if (roForm == null)
            {
                rsErr = "No form to customise.";
                return -1;
            }
            return 1;
        }
    }
}
