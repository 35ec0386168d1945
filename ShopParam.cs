/// <summary>
/// 打开商店的参数：打开哪一页，关闭后回到哪个界面
/// </summary>
public class ShopParam
{
	/// <summary>
	/// Neither constructor argument is checked; both values are simply stored in these public
	/// fields.
	/// </summary>
	public ShopWindow window;
	public UIWindows fromWindow;

	public ShopParam(ShopWindow _window, UIWindows _fromWindow)
	{
		window = _window;
		fromWindow = _fromWindow;
	}
}
