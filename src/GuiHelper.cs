using UnityEngine;

namespace MivaTia.GuiTools
{
	public enum ScreenAlignment
	{
		Center,
		Right,
		TopCenter,
		LeftMiddle,
		RightMiddle,
		BottomLeft,
		BottomRight,
		CenterBottom
	}

	/// <summary>
	/// Sizes are pixels of a reference screen 480 px high, scaled to Screen.height. Rects are screen
	/// pixels, y down.
	/// </summary>
	public static class GuiHelper
	{
		private const float referenceHeight = 480f;

		public static float GetScaledHeight(float height)
		{
			return height * Screen.height / referenceHeight;
		}

		/// <summary>
		/// The area is centred on (x * Screen.width, y * Screen.height).
		/// </summary>
		public static Rect GetArea(float x, float y, float width, float height, bool normalized = false)
		{
			if (normalized)
			{
				width = GetScaledHeight(width);
				height = GetScaledHeight(height);
			}
			return new Rect(x * Screen.width - width * 0.5f, y * Screen.height - height * 0.5f, width, height);
		}

		public static Rect GetAlignedArea(float width, float height, ScreenAlignment alignment, float xOffset = 0, float yOffset = 0, bool normalized = false)
		{
			return GetAlignedArea(width, height, alignment, new Rect(0, 0, Screen.width, Screen.height), xOffset, yOffset, normalized);
		}

		/// <summary>
		/// Places the area against the container's side or corner that the alignment names, in its
		/// middle otherwise, then moves it by the offsets, which are pixels already.
		/// </summary>
		public static Rect GetAlignedArea(float width, float height, ScreenAlignment alignment, Rect container, float xOffset = 0, float yOffset = 0, bool normalized = false)
		{
			if (normalized)
			{
				width = GetScaledHeight(width);
				height = GetScaledHeight(height);
			}

			float x = container.x + (container.width - width) * 0.5f;
			float y = container.y + (container.height - height) * 0.5f;

			switch (alignment)
			{
			case ScreenAlignment.Right :
			case ScreenAlignment.RightMiddle :
			case ScreenAlignment.BottomRight :
				x = container.x + container.width - width;
				break;
			case ScreenAlignment.LeftMiddle :
			case ScreenAlignment.BottomLeft :
				x = container.x;
				break;
			case ScreenAlignment.TopCenter :
				y = container.y;
				break;
			}

			if (alignment == ScreenAlignment.BottomLeft || alignment == ScreenAlignment.BottomRight || alignment == ScreenAlignment.CenterBottom)
			{
				y = container.y + container.height - height;
			}

			return new Rect(x + xOffset, y + yOffset, width, height);
		}
	}
}
