// Stand-in for the LocalizationLib library (not served by any registry): switches the program's language dictionary.
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace LocalizationLib
{
    public class LocalizationManager
    {
        private const string Folder = "pack://application:,,,/Language/";

        private static string language;

        /// <summary>
        /// Setting it puts the entry program's Language/&lt;name&gt;.xaml in place of the previous
        /// language in the application's resources.
        /// </summary>
        public static string Language
        {
            get { return language; }
            set
            {
                Load(value);
                language = value;
            }
        }

        public static string GetString(string key)
        {
            // With no language loaded there are no strings, and no WPF is touched (tests on Linux).
            return language == null ? key : Find(key) ?? key;
        }

        // Kept apart so that only they need the WPF assemblies.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Load(string name)
        {
            var merged = Application.Current.Resources.MergedDictionaries;
            ResourceDictionary old = merged.FirstOrDefault(d => d.Source != null && d.Source.OriginalString.StartsWith(Folder));
            merged.Add(new ResourceDictionary { Source = new Uri(Folder + name + ".xaml") });
            merged.Remove(old);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string Find(string key)
        {
            return Application.Current.TryFindResource(key) as string;
        }
    }
}
