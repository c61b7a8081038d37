using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Models.Classes
{
    public static class Extensions
    {
        /// <summary>
        /// Returns 32 uppercase hex characters, two per hash byte. ASCII encoding turns each
        /// non-ASCII character into '?', so inputs that differ only in those characters hash the
        /// same.
        /// </summary>
        public static string CalculateMD5Hash(this string input)
        {
            // step 1, calculate MD5 hash from input
            MD5 md5 = System.Security.Cryptography.MD5.Create();
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hash = md5.ComputeHash(inputBytes);

            // step 2, convert byte array to hex string
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("X2"));
            }
            return sb.ToString();
        }


        /// <summary>
        /// The receiver is the search text and items are the fields searched. Null or empty items
        /// are skipped, and an empty filter matches any non-empty item.
        /// </summary>
        public static bool ContainedByCaseInsensitive(this string filter, params string[] items)
        {
            foreach (var item in items)
            {
                if (!string.IsNullOrEmpty(item) && item.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsModal(this Page page)
        {
            if (page.GetType() == typeof(NavigationPage))
            {
                // Matches the navigation page itself, or a modal navigation page showing the same
                // current page; plain pages on the modal stack are compared directly.
                var current = ((NavigationPage)page).CurrentPage;
                return ((NavigationPage)page).Navigation.ModalStack.Any((Page p) => p.Equals(page) || (p is NavigationPage && current != null && current.Equals(((NavigationPage)p).CurrentPage)));
            }

            return page.Navigation.ModalStack.Any((Page p) => p.Equals(page));
        }
        public delegate Task LoadActionHandler(Func<Task> action, string loadingText, TaskCompletionSource<bool> tcs = null);
    }
}
