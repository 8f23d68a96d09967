using CommunityToolkit.Mvvm.ComponentModel;
using System.Windows;

namespace RalnoBex.ViewModels;
public partial class UiModel : ObservableObject {
	/// <summary>
	/// 歌詞ウィンドウ最前面表示
	/// </summary>
	[ObservableProperty]
	private bool _lyricTopmost = true;
	/// <summary>
	/// 歌詞ウィンドウX位置
	/// </summary>
	[ObservableProperty]
	private double _lyricLeft;
	/// <summary>
	/// 歌詞ウィンドウY位置
	/// </summary>
	[ObservableProperty]
	private double _lyricTop = 450.0;
	/// <summary>
	/// 歌詞ウィンドウ大きさ
	/// </summary>
	[ObservableProperty]
	private double _lyricHeight = 160.0;
	/// <summary>
	/// 歌詞ウィンドウ幅
	/// </summary>
	[ObservableProperty]
	private double _lyricWidth = 800.0;

	/// <summary>
	/// ウィンドウ最前面表示
	/// </summary>
	[ObservableProperty]
	private bool _windowTopmost = true;
	/// <summary>
	/// ウィンドウのX位置
	/// </summary>
	[ObservableProperty]
	private double _windowLeft;
	/// <summary>
	/// ウィンドウのY位置
	/// </summary>
	[ObservableProperty]
	private double _windowTop;
	/// <summary>
	/// ウィンドウの高さ
	/// </summary>
	[ObservableProperty]
	private double _windowHeight = 450.0;
	/// <summary>
	/// ウィンドウの幅
	/// </summary>
	[ObservableProperty]
	private double _windowWidth = 800.0;

	/// <summary>
	/// ディレクトリツリーの表示幅比例
	/// </summary>
	[ObservableProperty]
	private GridLength _directoryTreeWidth = new(1, GridUnitType.Star);
	/// <summary>
	/// ファイルリストの表示幅比例
	/// </summary>
	[ObservableProperty]
	private GridLength _fileListWidth = new(1, GridUnitType.Star);
	/// <summary>
	/// プレイリストの表示幅比例
	/// </summary>
	[ObservableProperty]
	private GridLength _playlistWidth = new(1, GridUnitType.Star);
}
