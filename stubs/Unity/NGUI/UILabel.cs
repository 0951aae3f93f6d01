// Stand-in for UILabel (NGUI store asset): a text widget; holds its text (never null).
public class UILabel : UIWidget
{
    string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }
}
