/*
 * Gives the base positioning logic the screen under the mouse cursor, looked up on every read so
 * each toast follows the cursor.
 */
using JTool.Helpers;
using System.Windows;
using ToastNotifications.Position;

namespace RalnoBex.ViewModels.Notifiers;

/// <summary>
/// 位置取得プロバイダ(カーソル指定)
/// </summary>
internal class CursorScreenPositionProvider(Corner corner, double offsetX, double offsetY)
    : ScreenPositionProvider(corner, offsetX, offsetY)
{
    public override Rect Screen
    {
        get
        {
            Rect? screen = ScreenHelper.GetScreenByCursor(true);
            // Without a cursor screen, the primary work area is used.
            return screen ?? SystemParameters.WorkArea;
        }
    }
}
