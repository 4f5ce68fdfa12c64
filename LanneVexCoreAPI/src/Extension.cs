/*
 * Reports the errors held in a DTOBase's ErrorContainer. Both public methods reflect over the
 * public instance properties of Error and call each getter on the container; only properties
 * returning List<string> contribute. HasErrors counts non-blank entries, and GetErrors turns each
 * one into a labelled line under a header.
 */
using System;
using System.Linq;
using System.Reflection;

namespace LanneVex.Core.API
{
    public static class Extension
    {
        /// <summary>
        /// Blank messages return an empty string so they add nothing, and any message containing
        /// "incorrect password" is reworded. Example: baseName "login", message "timeout" gives "-
        /// login timeout" plus a newline.
        /// </summary>
        private static string FormatErrorMessage(string baseName, string message)
        {
            if (string.IsNullOrWhiteSpace(message))
                return string.Empty;

            string error = message;
            if (message.Contains("incorrect password"))
                error = "failed because of invalid credentials";

            return string.Format("- {0} {1}{2}", baseName, error, Environment.NewLine);
        }

        /// <summary>
        /// Error's getter is invoked on ErrorContainer, so the container must be an Error instance.
        /// A property of another type counts zero, and blank entries are skipped, matching what
        /// FormatErrorMessage drops.
        /// </summary>
        private static int GetListCount(this PropertyInfo pi, DTOBase dtoObject)
        {
            int count = 0;

            if (!pi.CanRead)
                return count;

            var mi = pi.GetGetMethod();

            if (mi != null)
                if (mi.Invoke(dtoObject.ErrorContainer, null) is System.Collections.Generic.List<string> items)
                    count = items.Count(item => !string.IsNullOrWhiteSpace(item));

            return count;
        }

        private static string GetListErrors(this PropertyInfo pi, DTOBase dtoObject)
        {
            string error = string.Empty;

            if (!pi.CanRead)
                return error;

            var mi = pi.GetGetMethod();

            // The lowercased property name labels every line from this list.
            string baseName = pi.Name.ToLower();
            if (mi != null)
                if (mi.Invoke(dtoObject.ErrorContainer, null) is System.Collections.Generic.List<string> items)
                    items.ForEach(e => error += FormatErrorMessage(baseName, e));

            return error;
        }

        public static bool HasErrors(this DTOBase dtoObject)
        {
            if (dtoObject == null || dtoObject.ErrorContainer == null)
            {
                return false;
            }

            var errorCount = 0;
            var pis = typeof(Error).GetProperties(BindingFlags.Public | BindingFlags.Instance);

            pis.ToList().ForEach((pi) => { errorCount += GetListCount(pi, dtoObject); });

            return !errorCount.Equals(0);
        }

        public static string GetErrors(this DTOBase dtoObject)
        {
            if (dtoObject == null || dtoObject.ErrorContainer == null)
            {
                return string.Empty;
            }

            string errorText = string.Empty;
            var pis = typeof(Error).GetProperties(BindingFlags.Public | BindingFlags.Instance);

            pis.ToList().ForEach((pi) => { errorText += GetListErrors(pi, dtoObject); });

            // The header is added only when some line was produced, so an error-free DTO yields an
            // empty string.
            if (!string.IsNullOrWhiteSpace(errorText))
            {
                errorText = "The following errors occured:" + Environment.NewLine + errorText;
            }

            return errorText;
        }
    }
}
