/// <summary>
/// Holds four static dialogue strings in which \n forces a line break. Because they are static but
/// not readonly, any code can reassign them at runtime.
/// </summary>
public class TextFieldStrings
{
    public static string BLACKSMITH_TEXTFIELD_STRING = "Hey kid! need some help \nwith your weapon?";
    public static string GUARD_TEXFIELD_STRING = "Those foul creatures need \nto be eliminated!";
    public static string GUIDE_TEXTFIELD_STRING = "Hello!\nDo you need some help?";
    public static string MERCHANT_TEXTFIELD_STRING = "Hi, I have the best item in \ntown, wanna see it?";
}
