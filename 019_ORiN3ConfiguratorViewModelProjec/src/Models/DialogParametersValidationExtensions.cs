#nullable enable

using System.Collections.Generic;
using System.Linq;
using Prism.Services.Dialogs;

namespace ORiN3.Configurator.ViewModel.Project.Models
{
    /// <summary>
    /// Uses a set of dialog parameters as the error list of the project creation dialog: the key is the
    /// name of the checked entry, the value its error messages.
    /// </summary>
    static class DialogParametersValidationExtensions
    {
        /// <summary>
        /// Adds an error message for the entry <paramref name="key"/>.
        /// </summary>
        public static void SetError(this IDialogParameters dialogParameters, string key, string message)
        {
            if (dialogParameters.TryGetValue<List<string>>(key, out var messages) && messages is not null)
            {
                messages.Add(message);
            }
            else
            {
                dialogParameters.Add(key, new List<string> { message });
            }
        }

        /// <summary>
        /// The error messages of the entry <paramref name="key"/>; empty when it has none.
        /// </summary>
        public static IReadOnlyList<string> GetErrors(this IDialogParameters dialogParameters, string key)
        {
            return dialogParameters.TryGetValue<List<string>>(key, out var messages) && messages is not null
                ? messages
                : [];
        }

        /// <summary>
        /// Removes every error message.
        /// </summary>
        public static void Clear(this IDialogParameters dialogParameters)
        {
            foreach (var key in dialogParameters.Keys.ToList())
            {
                if (dialogParameters.TryGetValue<List<string>>(key, out var messages))
                {
                    messages?.Clear();
                }
            }
        }
    }
}
