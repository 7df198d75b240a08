/*
 * Shows a Google Maps search for a postcode in a WebBrowser and, when the browser lands on a place
 * page, parses the place part of the URL into an address held by the window's view model. The
 * constructor builds the query URL. Each Navigated event checks the URL's path segments and passes
 * them, with the stored postcode, to WebPageViewModel.SetAddress. SetAddress builds a
 * GoogleAddress and copies its three parts into properties stored by name. The view model is read
 * from DataContext, so DataContext must hold a WebPageViewModel before a place page is reached.
 */
using System.Linq;
using System.Windows;
using System.Windows.Navigation;

using NNViewModel;

namespace SyreRex.Browser
{
    /// <summary>
    /// WebPage.xaml の相互作用ロジック
    /// </summary>
    public partial class WebPage : Window
    {
        /// <summary>
        /// Kept from the constructor so the navigation handler can pass it to SetAddress. It stays
        /// null when the parameterless constructor is used.
        /// </summary>
        private string _postcode;

        public WebPage()
        {
            InitializeComponent();
        }

        public WebPage(string postcode)
            : this()
        {
            _postcode = postcode;
            // The postcode is uppercased before it is appended to the query, so "ab1 2cd" is
            // searched as "AB1 2CD".
            wbSample.Source = new System.Uri( "http://maps.google.com/maps?q=" + postcode.ToUpper() );
        }

        protected override void OnClosed(System.EventArgs e)
        {
            base.OnClosed(e);
            //WebBrowserをメモリから破棄
            wbSample.Source = null;
            wbSample.Dispose();
        }

        private void wbSample_Navigated(object sender, NavigationEventArgs e)
        {
            // The match ignores case and only needs "PLACE/" somewhere in the path, such as the
            // "place/" in /maps/place/Name/. Any other page leaves the address as it was.
            if (e.Uri.Segments.FirstOrDefault(x => x.ToUpper() == "PLACE/") != null)
                ViewModel.SetAddress(e.Uri.Segments, _postcode);
        }

        private void wbSample_LoadCompleted(object sender, NavigationEventArgs e)
        {
        }

        /// <summary>
        /// Reads the last parsed address from the view model. Until a place page has been seen,
        /// this is the default struct, whose strings are null.
        /// </summary>
        public GoogleAddress Address
        {
            get { return ViewModel.Location; }
        }

        public WebPageViewModel ViewModel
        {
            get { return DataContext as WebPageViewModel; }
        }
    }

    public class WebPageViewModel : WindowViewModel
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public WebPageViewModel() : base() { }

        /// <summary>
        /// 暇な時間に呼ばれ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnIdle(object sender, System.EventArgs e)
        {
            base.OnIdle(sender, e);
        }

        /// <summary>
        /// コントロールのプロパティ変更通知系
        /// </summary>
        /// <param name="info">プロパティ名</param>
        protected override void NotifyPropertyChanged(string info)
        {
            /// 基底側にも忘れずに呼ぶこと
            base.NotifyPropertyChanged(info);
        }

        /// <summary>
        /// 適応するコマンドの実行可否
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        /// <returns>実行できるかどうか</returns>
        protected override bool ApplyCanExecute(object parameter)
        {
            return CloseCanExecute(parameter);
        }

        /// <summary>
        /// 適応するコマンドの実行
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        protected override void ApplyExecute(object parameter)
        {
            base.ApplyExecute(parameter);
        }
        /// <summary>
        /// 閉じるコマンドの実行可否
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        /// <returns>実行できるかどうか</returns>
        protected override bool CloseCanExecute(object parameter)
        {
            // Closing is always reported as not allowed, and ApplyCanExecute returns the same
            // answer.
            return false;
        }
        /// <summary>
        /// 閉じるコマンドの実行
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        public override void CloseExecute(object parameter)
        {
            // Runs the apply step before the base close logic.
            this.ApplyExecute(parameter);
            base.CloseExecute(parameter);
        }
        /// <summary>
        /// Location is replaced as a whole. Its three strings are then copied into the name-keyed
        /// properties that go through SetValue, while Location itself is a plain property.
        /// </summary>
        public void SetAddress(string[] segments, string postcode)
        {
            Location = new GoogleAddress(segments, postcode);
            Address    = Location.Address;
            PostCode   = Location.PostCode;
            Country    = Location.Country;
        }
        
        /// <summary>
        /// 住所
        /// </summary>
        public GoogleAddress Location { get; private set; }
        /// <summary>
        /// 住所
        /// </summary>
        public string Address { get { return GetValue<string>("Address"); } set { SetValue<string>("Address",value);} }
        /// <summary>
        /// 郵便番号
        /// </summary>
        public string PostCode { get { return GetValue<string>("PostCode"); } set { SetValue<string>("PostCode",value);} }
        /// <summary>
        /// 国名
        /// </summary>
        public string Country { get { return GetValue<string>("Country"); } set { SetValue<string>("Country", value); } }

    }

    public struct GoogleAddress
    {
        public GoogleAddress(string[] segments, string postcode)
        {
            // Reads the fourth path segment, which for /maps/place/Name/ is "Name/", and turns '+'
            // back into spaces. For example, "Foo+St,+AB1+2CD,+UK/" splits into "Foo St", " AB1
            // 2CD" and " UK/", so Country becomes " UK" with its leading space kept.
            var text = segments[3].Replace("+", " ");
            var parts = text.Split(',');

            // An empty segment or fewer than three comma parts sets all three fields to empty
            // strings instead of partial values. Parts after the third are ignored.
            if (string.IsNullOrEmpty(text) || parts.Count() < 3)
            {
                Address = PostCode = Country = string.Empty;
                return;
            }
            Address = parts[0];

            PostCode = parts[1];

            Country = parts[2].Replace("/", "");
        }
        public string Address { get; set; }
        public string PostCode { get; set; }
        public string Country { get; set; }
    }

}
