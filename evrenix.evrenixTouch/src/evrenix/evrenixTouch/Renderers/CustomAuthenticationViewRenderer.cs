/*
 * Hosts a sign-in page in an Android WebView and watches its cookies to detect login and logout.
 * When the element is exactly a CustomAuthenticationView, OnElementChanged installs a Callback
 * bound to this renderer, saves the browser user agent and enables cookies. Callback forwards page
 * start and finish to the element as navigating and navigated events. On each finished page whose
 * URL contains "/saml/Log", it merges that page's cookies with those of every URL earlier sent a
 * POST, parses them, may send a follow-up GET with the same cookies and user agent, and calls
 * OnLogged or OnLoggedOut on the element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

using Android.Content;
using Android.Graphics;
using Android.Webkit;

using Newtonsoft.Json;

using RestSharp;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using WebView = Xamarin.Forms.WebView;
using evrenix.mobility.Touch.CustomControls;
using evrenix.evrenixTouch;
using evrenix.evrenixTouch.Renderers;

[assembly: ExportRenderer(typeof(CustomAuthenticationView), typeof(CustomAuthenticationViewRenderer))]
namespace evrenix.evrenixTouch.Renderers
{
    public class CustomAuthenticationViewRenderer : WebViewRenderer
    {
        /// <summary>
        /// Callback checks this flag before forwarding anything; it is true only for an exact
        /// CustomAuthenticationView element.
        /// </summary>
        public bool isMyCustomWebview = false;
        public CustomAuthenticationViewRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Exposes the element as IWebViewController so Callback can raise SendNavigating and
        /// SendNavigated on it.
        /// </summary>
        public IWebViewController ElementController => Element;

        /// <summary>
        /// Taken from the WebView settings in OnElementChanged and reused for the REST requests, so
        /// the server sees the same client as the page.
        /// </summary>
        public string? UserAgent
        {
            get;
            set;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);

            // With no element attached there is nothing to configure.
            if (e.NewElement == null)
                return;

            // Exact type comparison, so a subclass of CustomAuthenticationView takes the else
            // branch.
            if (e.NewElement.GetType() == typeof(CustomAuthenticationView))
            {
                // Only this constructor gives Callback a renderer; without it Callback forwards no
                // events and reads no cookies.
                Control.SetWebViewClient(new Callback(this));
                isMyCustomWebview = true;

                UserAgent = Control.Settings.UserAgentString;
                Android.Webkit.CookieManager.Instance.AcceptCookie();
                Android.Webkit.CookieManager.Instance.SetAcceptCookie(true);
                // Third-party cookies are allowed here so cookies set by other hosts during the
                // SAML exchange stay readable in OnPageFinished.
                Android.Webkit.CookieManager.Instance.SetAcceptThirdPartyCookies(Control, true);
            }
            else
            {
                // Built from the current activity, this Callback has a null _renderer, so its
                // overrides only do base work and collect POST URLs.
                Control.SetWebViewClient(new Callback(Xamarin.Essentials.Platform.CurrentActivity));
                isMyCustomWebview = false;
            }

        }


        public class Callback : WebViewClient
        {
            private Android.App.Activity _context;
            private CustomAuthenticationViewRenderer _renderer;
            /// <summary>
            /// Distinct URLs of POST requests seen by this client; OnPageFinished reads their
            /// cookies, and the list only grows.
            /// </summary>
            private List<string> _urls = new List<string>();

            public Callback(Android.App.Activity _context)
            {
                this._context = _context;
            }

            public Callback(CustomAuthenticationViewRenderer renderer)
            {


                // The renderer is required because every override dereferences it once it is set.
                _renderer = renderer ?? throw new ArgumentNullException("Renderer");
            }

            public override void OnPageStarted(Android.Webkit.WebView view, string url, Bitmap? favicon)
            {
                base.OnPageStarted(view, url, favicon);

                if (_renderer != null && _renderer.isMyCustomWebview)
                {
                    // Reported after loading has already begun, so handlers can observe the
                    // navigation but cannot hold it back.
                    var args = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url);
                    _renderer.ElementController?.SendNavigating(args);
                }
            }

            public override void OnPageFinished(Android.Webkit.WebView view, string url)
            {
                base.OnPageFinished(view, url);

                if (_renderer != null && _renderer.isMyCustomWebview)
                {
                    var source = new UrlWebViewSource { Url = url };
                    var args = new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, WebNavigationResult.Success);
                    _renderer.ElementController?.SendNavigated(args);

                    // CookieManager returns "name=value; name2=value2" for the page, or null when
                    // it has none.
                    string? cookies = CookieManager.Instance.GetCookie(url);

                    // Appends each POST URL's cookies after a ";": page "a=1" plus POST URL "b=2"
                    // gives "a=1;b=2"; when the page had none, no leading separator is added.
                    foreach (var u in _urls)
                    {
                        if (cookies != null)
                            cookies += ";";
                        cookies += CookieManager.Instance.GetCookie(u);
                    }

                    // Only pages whose URL contains "/saml/Log" in any case, such as
                    // ".../saml/Logged", are parsed.
                    if (cookies != null && url.Contains("/saml/Log", StringComparison.OrdinalIgnoreCase))
                    {
                        var uri = new Uri(url);
                        var container = new CookieContainer();

                        // Pieces keep leading spaces, which Trim removes below, and empty pieces
                        // are skipped.
                        var allCookies = cookies.Split(";");

                        bool isSessionConnected = false;
                        bool isLogged = false;

                        // Names already taken; the first occurrence wins, so the page's own
                        // cookies beat those from POST URLs that follow them.
                        List<string> knowCookie = new List<string>();

                        foreach (var cookie in allCookies)
                        {
                            if (!string.IsNullOrEmpty(cookie))
                            {
                                // Index 1 is only the text between the first and second '='; the
                                // base64 handling below expects '=' padding to arrive encoded as
                                // "%3D".
                                var cookieKeyValues = cookie.Trim().Split('=');
                                // A name with a colon is cut at it: "SamlSession:x" becomes
                                // "SamlSession".
                                if (cookieKeyValues[0].Contains(":"))
                                    cookieKeyValues[0] = cookieKeyValues[0].Substring(0, cookieKeyValues[0].IndexOf(":"));
                                // Scoped to the host and path of the finished page so the
                                // container sends it on the follow-up request to that host.
                                var c = new System.Net.Cookie
                                {
                                    Name = cookieKeyValues[0],
                                    Value = cookieKeyValues[1],
                                    Domain = uri.Host,
                                    HttpOnly = true,
                                    Path = uri.AbsolutePath,
                                    Comment = "SAML"
                                };

                                // Repeats are skipped through continue, so they never reach the
                                // SamlSession or EvrenixAuthentication handling.
                                if (!knowCookie.Contains(c.Name))
                                {
                                    knowCookie.Add(c.Name);
                                    container.Add(c);
                                }
                                else
                                    continue;

                                // A non-empty SamlSession marks the identity-provider session as
                                // connected.
                                if (c.Name.Equals("SamlSession", StringComparison.OrdinalIgnoreCase))
                                {
                                    if (!string.IsNullOrEmpty(c.Value))
                                        isSessionConnected = true;
                                }
                                else if (c.Name.Equals("EvrenixAuthentication", StringComparison.OrdinalIgnoreCase))
                                {
                                    // The cookie's presence alone counts as logged in, even with
                                    // an empty value.
                                    isLogged = true;
                                    if (!string.IsNullOrEmpty(c.Value))
                                    {
                                        // Removes the encoded padding, then pads with '=' to a
                                        // multiple of 4: length 10 gives 10 + (4 - 2) % 4 = 12,
                                        // adding two '='; length 12 gives 12 + 4 % 4 = 12,
                                        // unchanged.
                                        string encoded64 = c.Value.Replace("%3D", "");
                                        encoded64 = encoded64.PadRight(encoded64.Length + (4 - encoded64.Length % 4) % 4, '=');

                                        // The value is decoded from base64, then passed through
                                        // EvrenixUtils.Decode, and the resulting text is
                                        // deserialized as JSON.
                                        var txtDecoded = tools.EvrenixUtils.Decode64(encoded64);
                                        var authentification = JsonConvert.DeserializeObject<data.EvrenixAuthentication>(tools.EvrenixUtils.Decode(txtDecoded));
                                        // A payload without an Identifier is treated as signed
                                        // out.
                                        if (!string.IsNullOrEmpty(authentification.Identifier))
                                            ((CustomAuthenticationView)_renderer.Element).OnLogged(url, authentification);
                                        else
                                        {
                                            // Clears every cookie and the WebView cache so the
                                            // next load starts without a session.
                                            Android.Webkit.CookieManager.Instance.RemoveAllCookies(null);
                                            view.ClearCache(false);
                                            ((CustomAuthenticationView)_renderer.Element).OnLoggedOut(url, authentification);
                                        }
                                    }
                                    else
                                    {
                                        Android.Webkit.CookieManager.Instance.RemoveAllCookies(null);
                                        view.ClearCache(false);
                                        ((CustomAuthenticationView)_renderer.Element).OnLoggedOut(url, null);
                                    }

                                    continue;
                                }
                            }
                        }


                        // A "Logged" page with no connected SAML session leads to a logout call:
                        // ".../saml/Logged" becomes ".../saml/Logout", sent with the collected
                        // cookies.
                        if (url.Contains("Logged") && !isSessionConnected)
                        {
                            var restClient = new RestClient(url.Replace("logged", "logout").Replace("Logged", "Logout"))
                            {
                                UserAgent = _renderer.UserAgent,
                                CookieContainer = container
                            };
                            var request = new RestRequest
                            {
                                Method = Method.GET,
                            };
                            // Started on a background task and never awaited; it carries its own
                            // CookieContainer, so clearing the WebView cookies right after does
                            // not change what it sends.
                            var xCms = System.Threading.Tasks.Task.Run(() => restClient.Execute(request));
                            Android.Webkit.CookieManager.Instance.RemoveAllCookies(null);
                            view.ClearCache(false); ;
                        }
                        else if (isSessionConnected && !isLogged)
                        {
                            // Session connected but no EvrenixAuthentication cookie: asks the
                            // server at ".../saml/sessionIsConnected" whether the session is live.
                            var restClient = new RestClient(url.Replace("logged", "sessionIsConnected").Replace("Logged", "sessionIsConnected"))
                            {
                                UserAgent = _renderer.UserAgent,
                                CookieContainer = container
                            };
                            var request = new RestRequest
                            {
                                Method = Method.GET,
                            };
                            // Synchronous, so OnPageFinished returns only after the response
                            // arrives; the body is read as a bool.
                            var xCms = restClient.Execute<bool>(request);

                            // On a true answer, an EvrenixTicket cookie from the response is
                            // decoded like EvrenixAuthentication and passed to OnLogged, with no
                            // Identifier check.
                            if (xCms.Data)
                            {
                                var tpCookie = xCms.Cookies.FirstOrDefault(x => x.Name == "EvrenixTicket");
                                if (tpCookie != null)
                                {
                                    if (!string.IsNullOrEmpty(tpCookie.Value))
                                    {
                                        string encoded64 = tpCookie.Value.Replace("%3D", "");
                                        encoded64 = encoded64.PadRight(encoded64.Length + (4 - encoded64.Length % 4) % 4, '=');

                                        var txtDecoded = tools.EvrenixUtils.Decode64(encoded64);
                                        var authentification = JsonConvert.DeserializeObject<data.EvrenixAuthentication>(tools.EvrenixUtils.Decode(txtDecoded));

                                        ((CustomAuthenticationView)_renderer.Element).OnLogged(url, authentification);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            public override WebResourceResponse? ShouldInterceptRequest(Android.Webkit.WebView view, IWebResourceRequest request)
            {
                // Records each distinct POST URL; returning the base result leaves the request
                // itself untouched.
                if (!_urls.Contains(request.Url.ToString()) && request.Method == "POST")
                    _urls.Add(request.Url.ToString());
                return base.ShouldInterceptRequest(view, request);
            }
        }
    }

    
}
