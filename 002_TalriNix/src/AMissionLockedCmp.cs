/*
 * Shows a modal "mission locked" message: a screen-wide dark overlay, a centred panel and a
 * localized line of text; any mouse click closes it. The four language lines are read once from a
 * text resource into static fields that all instances share. Closing raises on_closed_ and then
 * removes the component.
 */
using System.IO;
using UnityEngine;
using PRIREREN;
using Enums = PRIREREN.Enums;

public class AMissionLockedCmp : MonoBehaviour
{
    private const float FONT_COEF = 0.05666667f;
    private Rect rect_;
    private Rect shadow_rect_;
    private Rect text_rect_;
    private Texture texture_;
    private Texture2D shadow_tex_;
    private int font_size_;
    /// <summary>
    /// One line per language, indexed 0 to 3 in the order Russian, English, German, French,
    /// matching the switch in Start.
    /// </summary>
    private static string[] locked_text_;
    private int text_index_;
    private static bool text_loaded_ = false;

    public delegate void WndClosedDelegate();
    public event WndClosedDelegate on_closed_;


    // Use this for initialization
    void Start()
    {
        texture_ = Resources.Load("A2GUIResources/MissionLockedWnd") as Texture;

        rect_ = new Rect();
        // The panel is half the screen height with an 800:512 aspect; at 720 px high it is 360 x
        // 562.5 and centred.
        rect_.height = Screen.height * 0.5f;
        rect_.width = rect_.height * 800 / 512;
        rect_.x = (Screen.width >> 1) - rect_.width * 0.5f;
        rect_.y = (Screen.height >> 1) - rect_.height * 0.5f;

        text_rect_ = new Rect();
        text_rect_.width = rect_.width * 0.9f;
        text_rect_.height = rect_.height * 0.9f;
        text_rect_.x = (Screen.width >> 1) - text_rect_.width * 0.5f;
        text_rect_.y = (Screen.height >> 1) - text_rect_.height * 0.5f;

        // A 1x1 texture at 70% black, stretched over the whole screen, dims the scene behind the
        // panel.
        shadow_tex_ = new Texture2D(1, 1);
        shadow_tex_.SetPixel(0, 0, new Color(0, 0, 0, 0.7f));
        shadow_tex_.Apply();

        shadow_rect_ = new Rect(0, 0, Screen.width, Screen.height);
        // 0.05666667 * 720 = 40.8, so the text is 40 px on a 720-pixel-high screen.
        font_size_ = (int)(Screen.height * FONT_COEF );

        // The static flag means the resource is read only for the first instance; later instances
        // reuse the same lines.
        if (!text_loaded_)
        {
            locked_text_ = new string[4];
            text_loaded_ = true;
            TextAsset asset = Resources.Load("blocked_companies_text") as TextAsset;
            StringReader reader = new StringReader(asset.text);
            for (int i = 0; i < 4; ++i)
                locked_text_[i] = reader.ReadLine();
            reader.Close();
            reader.Dispose();
            reader = null;
        }

        // A locale not listed here leaves text_index_ at its default of 0.
        switch (SaveManager.Instance.LocaleID)
        {
            case Enums.LocaleID.Russian:
                text_index_ = 0;
                break;
            case Enums.LocaleID.English:
                text_index_ = 1;
                break;
            case Enums.LocaleID.German:
                text_index_ = 2;
                break;
            case Enums.LocaleID.French:
                text_index_ = 3;
                break;
        }
    }

    void OnGUI()
    {
        // A depth of 0 draws this overlay in front of GUI layers with a higher depth.
        GUI.depth = 0;
        GUI.DrawTexture(shadow_rect_, shadow_tex_);
        GUI.DrawTexture(rect_, texture_);
        GUIStyle style = AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, font_size_, TextAnchor.MiddleCenter, Color.black, true, true);
        GUI.Label(text_rect_, locked_text_[text_index_], style);
    }

    void Update()
    {
        // A press of the left mouse button anywhere (or a touch) dismisses the window.
        if (Input.GetMouseButtonDown(0))
        {
            close();
        }
    }

    private void close()
    {
        on_closed_();
        Destroy(this);
    }
}
