using System.Windows;

namespace ウソ地名_WPF__20190905__
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
    }
}
