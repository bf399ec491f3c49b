/*
 * Represents one selectable database with a name and an optional icon URL, and supplies its icon
 * as a bitmap. Icons are downloaded once and kept in a static cache shared by all instances. The
 * cache is keyed by URL, or by a per-type key when there is no URL. A failed download and a
 * missing URL both fall back to the bundled data.png.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using SollaRo.Razl.Support;
using System.Net;

namespace SollaRo.Razl.Models
{
    public class SitecoreDatabaseModel : AutoBindingObject
    {
        /// <summary>
        /// Taken around the second key check and the insert.
        /// </summary>
        private static object _bitmapLock = new object();
        static Dictionary<string, BitmapImage> _bitmapCache = new Dictionary<string, BitmapImage>();
        public BitmapSource IconBitmap
        {
            get
            {
                var iconUrl = IconUrl;

                var key = iconUrl;
                // Without a URL the key is, for example, "*DefaultSitecoreDatabaseModel", so each
                // subclass gets its own default entry.
                if (String.IsNullOrEmpty(key))
                    key = "*Default" + GetType().Name;

                if (!_bitmapCache.ContainsKey(key))
                {
                    lock (_bitmapLock)
                    {
                        // Checked again inside the lock because another thread may have added the
                        // key after the first check.
                        if (!_bitmapCache.ContainsKey(key))
                        {
                            if (!String.IsNullOrEmpty(iconUrl))
                            {
                                try
                                {
                                    // Create a request for the URL.
                                    var request = (HttpWebRequest)WebRequest.Create(iconUrl);

                                    var image = new BitmapImage();
                                    // Read whole at EndInit, so the response can be closed.
                                    using (var response = request.GetResponse())
                                    {
                                        image.BeginInit();
                                        image.CacheOption = BitmapCacheOption.OnLoad;
                                        image.StreamSource = response.GetResponseStream();
                                        image.EndInit();
                                    }

                                    _bitmapCache.Add(key, image);
                                }
                                catch (Exception)
                                {
                                    // A failed request caches the fallback under the URL's key, so
                                    // that URL is not fetched again for the life of the process.
                                    _bitmapCache.Add(key, new BitmapImage(new Uri(DefaultIcon)));
                                }
                            }
                            else
                            {
                                _bitmapCache.Add(key, new BitmapImage(new Uri(DefaultIcon)));
                            }
                        }
                    }
                }

                // The key is present by this point, since each branch above either found it or
                // added it.
                return _bitmapCache[key];
            }
        }
        /// <summary>
        /// Pack URI to resources/data.png in the assembly of the runtime type.
        /// </summary>
        protected string DefaultIcon
        {
            get { return String.Format("pack://application:,,,/{0};component/resources/data.png", 
                GetType().Assembly.GetName().Name); }
        }

        public SitecoreDatabaseModel()
        {
        }

        #region live data binding properties

        public String IconUrl
        {
            get { return GetManagedValue<String>(); }
            set { SetManagedValue(value); }
        }

        public String Name
        {
            get { return GetManagedValue<String>(); }
            set { SetManagedValue(value); }
        }

        #endregion
    }
}
