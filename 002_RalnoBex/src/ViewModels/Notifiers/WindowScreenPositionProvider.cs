/*
 * Places toasts on the display showing the given window, looking it up on every read of Screen.
 */
using JTool.Helpers;
using System.Windows;
using ToastNotifications.Position;

namespace RalnoBex.ViewModels.Notifiers;

/// <summary>
/// 位置取得プロバイダ(相対配置指定)
/// </summary>
/// <remarks>
/// コンストラクタ(プライマリ)
/// </remarks>
internal class WindowScreenPositionProvider(Window window, Corner corner, double xOffset, double yOffset)
    : ScreenPositionProvider(corner, xOffset, yOffset)
{
    private readonly Window _window = window;

    public override Rect Screen
    {
        get
        {
            Rect? screen = ScreenHelper.GetScreen(this._window);
            // If no screen is found for the window, the primary work area is used instead.
            return screen ?? SystemParameters.WorkArea;
        }
    }
}
