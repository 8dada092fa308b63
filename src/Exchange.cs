/// <summary>
/// Static state shared by the scripts; Example.Scene resets PageNum and isOutPage6ForPage1.
/// </summary>
public class Exchange {
	public static int PageNum;
	public static float PageMoveTime = 0.3f;
	public static bool isOutPage6ForPage1 = false;
	public static string Website = "pages.example";
}
