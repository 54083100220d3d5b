// Stand-in for the maker's framework: kairo.unity.ui.Lib (font size helper), written from its callers.
namespace kairo.unity.ui
{
	public class Lib
	{
		// Later text on g uses the size; g.GetFont().GetSize() reports it.
		public static void SetFontSize(Graphics g, Font font, int size)
		{
			if (font == null)
			{
				font = g.GetFont();
			}
			font.SetSize(size);
			g.SetFont(font);
		}
	}
}
