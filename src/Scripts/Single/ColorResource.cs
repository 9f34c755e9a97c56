/*
 * Holds one colour theme for the game's UI: a variation tag plus fourteen Color32 slots, each
 * matching a ColorType value. Callers get a built-in theme from GetColors, either a named
 * variation or a random pick that can skip one variation, and each private Set method builds a new
 * instance. GetColorByEnum and SetColorByEnum let code such as OnlineColor read or write one slot
 * through a ColorType value instead of naming the field. RandomInt is the helper behind the
 * "different from the current one" random pick.
 */
using UnityEngine;

public class ColorResource
{
    /// <summary>
    /// Variation this theme was built from; the Set builders fill it in, and the copy constructor
    /// carries it over.
    /// </summary>
    public ColorVariations Color;
    public Color32 LogoTextColor;
    public Color32 IconsButtonsColor;
    public Color32 PlayButtonTextColor;
    public Color32 BackgroundColor;
    public Color32 ActiveCircleBackgroundColor;
    public Color32 ActiveCircleBackgroundBorder;
    public Color32 ActiveCircleActiveArea;
    public Color32 ActiveCircleCharacterCenterColor;
    public Color32 ActiveCircleCharacterLineColor;
    public Color32 ActiveCircleCharacterActive;
    public Color32 DisabledCircleBackgroundColor;
    public Color32 DisabledCircleBackgroundBorder;
    public Color32 DisabledCircleActiveArea;
    public Color32 CircleConnectionLineColor;

    /// <summary>
    /// Copies every field of inRes one by one. Color32 is a struct, so later changes to either
    /// instance do not reach the other. A null inRes throws NullReferenceException on the first
    /// read.
    /// </summary>
    public ColorResource(ColorResource inRes)
    {
        Color = inRes.Color;

        LogoTextColor = inRes.LogoTextColor;
        IconsButtonsColor = inRes.IconsButtonsColor;
        PlayButtonTextColor = inRes.PlayButtonTextColor;
        BackgroundColor = inRes.BackgroundColor;
        ActiveCircleBackgroundColor = inRes.ActiveCircleBackgroundColor;
        ActiveCircleBackgroundBorder = inRes.ActiveCircleBackgroundBorder;
        ActiveCircleActiveArea = inRes.ActiveCircleActiveArea;
        ActiveCircleCharacterCenterColor = inRes.ActiveCircleCharacterCenterColor;
        ActiveCircleCharacterLineColor = inRes.ActiveCircleCharacterLineColor;
        ActiveCircleCharacterActive = inRes.ActiveCircleCharacterActive;
        DisabledCircleBackgroundColor = inRes.DisabledCircleBackgroundColor;
        DisabledCircleBackgroundBorder = inRes.DisabledCircleBackgroundBorder;
        DisabledCircleActiveArea = inRes.DisabledCircleActiveArea;
        CircleConnectionLineColor = inRes.CircleConnectionLineColor;
    }

    /// <summary>
    /// Leaves every Color32 slot at its default of all zeros, which is fully transparent black, and
    /// leaves Color at the enum's default value.
    /// </summary>
    public ColorResource()
    {
    }


    /// <summary>
    /// Looks up the slot for type with a switch, one case per field. A type that matches no case
    /// returns the preset opaque black (0, 0, 0, 255), not the zeroed default.
    /// </summary>
    public Color32 GetColorByEnum(ColorType type)
    {
        Color32 color = new Color32(0, 0, 0, 255);

        switch (type)
        {
            case ColorType.LogoTextColor:
                color = LogoTextColor;
                break;

            case ColorType.IconsButtonsColor:
                color = IconsButtonsColor;
                break;

            case ColorType.PlayButtonTextColor:
                color = PlayButtonTextColor;
                break;

            case ColorType.BackgroundColor:
                color = BackgroundColor;
                break;

            case ColorType.ActiveCircleBackgroundColor:
                color = ActiveCircleBackgroundColor;
                break;

            case ColorType.ActiveCircleBackgroundBorder:
                color = ActiveCircleBackgroundBorder;
                break;

            case ColorType.ActiveCircleActiveArea:
                color = ActiveCircleActiveArea;
                break;

            case ColorType.DisabledCircleBackgroundColor:
                color = DisabledCircleBackgroundColor;
                break;

            case ColorType.DisabledCircleBackgroundBorder:
                color = DisabledCircleBackgroundBorder;
                break;

            case ColorType.DisabledCircleActiveArea:
                color = DisabledCircleActiveArea;
                break;

            case ColorType.ActiveCircleCharacterCenterColor:
                color = ActiveCircleCharacterCenterColor;
                break;

            case ColorType.ActiveCircleCharacterLineColor:
                color = ActiveCircleCharacterLineColor;
                break;

            case ColorType.ActiveCircleCharacterActive:
                color = ActiveCircleCharacterActive;
                break;

            case ColorType.CircleConnectionLineColor:
                color = CircleConnectionLineColor;
                break;
        }

        return color;
    }

    /// <summary>
    /// Writes color into the slot for type, using the same cases as GetColorByEnum, so a value set
    /// here is read back unchanged. A type with no case is ignored without error.
    /// </summary>
    public void SetColorByEnum(ColorType type, Color32 color)
    {
        switch (type)
        {
            case ColorType.LogoTextColor:
                LogoTextColor = color;
                break;

            case ColorType.IconsButtonsColor:
                IconsButtonsColor = color;
                break;

            case ColorType.PlayButtonTextColor:
                PlayButtonTextColor = color;
                break;

            case ColorType.BackgroundColor:
                BackgroundColor = color;
                break;

            case ColorType.ActiveCircleBackgroundColor:
                ActiveCircleBackgroundColor = color;
                break;

            case ColorType.ActiveCircleBackgroundBorder:
                ActiveCircleBackgroundBorder = color;
                break;

            case ColorType.ActiveCircleActiveArea:
                ActiveCircleActiveArea = color;
                break;

            case ColorType.DisabledCircleBackgroundColor:
                DisabledCircleBackgroundColor = color;
                break;

            case ColorType.DisabledCircleBackgroundBorder:
                DisabledCircleBackgroundBorder = color;
                break;

            case ColorType.DisabledCircleActiveArea:
                DisabledCircleActiveArea = color;
                break;

            case ColorType.ActiveCircleCharacterCenterColor:
                ActiveCircleCharacterCenterColor = color;
                break;

            case ColorType.ActiveCircleCharacterLineColor:
                ActiveCircleCharacterLineColor = color;
                break;

            case ColorType.ActiveCircleCharacterActive:
                ActiveCircleCharacterActive = color;
                break;

            case ColorType.CircleConnectionLineColor:
                CircleConnectionLineColor = color;
                break;
        }
    }

    /// <summary>
    /// Returns a random int in [start, end) that differs from except, but only when start is 0 and
    /// the range holds at least two values. In any other case it returns start without drawing.
    /// </summary>
    public static int RandomInt(int start, int end, int except)
    {
        // Seeding newVal with except makes the while loop draw at least once.
        int newVal = except;

        if (end > start)
        {
            // Needs at least two candidates, or the loop below could never leave except. The start
            // == 0 check also sends every range that doesn't begin at 0 to the plain return of
            // start.
            if (end != start + 1 && start == 0)
            {
                // Redraws until the result differs from except. UnityEngine.Random.Range with int
                // arguments excludes end, so RandomInt(0, 7, 3) draws from 0..6 and retries on 3.
                // If except lies outside the range, the first draw is kept.
                while (newVal == except)
                {
                    newVal = UnityEngine.Random.Range(start, end);
                }

                return newVal;
            }

            newVal = start;
            return newVal;
        }

        newVal = start;
        return newVal;
    }


    /// <summary>
    /// Returns a new theme instance for color on each call. For Random, it first turns color into a
    /// concrete variation, avoiding exceptColor when one is given. A variation with no case below,
    /// such as None, returns null, so callers must check the result.
    /// </summary>
    public static ColorResource GetColors(ColorVariations color, ColorVariations exceptColor = ColorVariations.None)
    {
        ColorResource colorRes = null;

        if (color == ColorVariations.Random)
        {
            // Only a concrete exceptColor is passed on as the value to skip. None and Random would
            // not match any drawn value in a useful way, so they fall back to a plain draw.
            if (exceptColor != ColorVariations.None && exceptColor != ColorVariations.Random)
            {
                // Draws an int from 0 to 6 other than exceptColor's numeric value and casts it
                // back to the enum. The variations this can reach depend on the enum's numeric
                // values.
                color = (ColorVariations) RandomInt(0, 7, (int) exceptColor);
            }
            else
            {
                // Same 0..6 draw, with no value excluded.
                color = (ColorVariations) UnityEngine.Random.Range(0, 7);
            }
        }

        switch (color)
        {
            case ColorVariations.Blue:
                colorRes = SetBlue();
                break;

            case ColorVariations.Green:
                colorRes = SetGreen();
                break;

            case ColorVariations.Yellow:
                colorRes = SetYellow();
                break;

            case ColorVariations.Black:
                colorRes = SetBlack();
                break;

            case ColorVariations.Orange:
                colorRes = SetOrange();
                break;

            case ColorVariations.LightGreen:
                colorRes = SetLightGreen();
                break;

            case ColorVariations.Purple:
                colorRes = SetPurple();
                break;

            case ColorVariations.Red:
                colorRes = SetRed();
                break;
        }

        return colorRes;
    }

    /// <summary>
    /// Builds the blue theme by assigning fields one by one. The other builders use object
    /// initialisers, which give the same result.
    /// </summary>
    private static ColorResource SetBlue()
    {
        ColorResource colorRes = new ColorResource();
        colorRes.Color = ColorVariations.Blue;
        colorRes.LogoTextColor = new Color32(33, 67, 75, 255);
        colorRes.IconsButtonsColor = new Color32(57, 186, 204, 255);
        colorRes.PlayButtonTextColor = new Color32(16, 73, 86, 255);
        colorRes.BackgroundColor = new Color32(46, 209, 232, 255);
        colorRes.ActiveCircleBackgroundColor = new Color32(62, 172, 188, 255);
        colorRes.ActiveCircleBackgroundBorder = new Color32(24, 103, 122, 255);
        colorRes.ActiveCircleActiveArea = new Color32(114, 212, 238, 255);
        colorRes.ActiveCircleCharacterCenterColor = new Color32(29, 127, 154, 255);
        colorRes.ActiveCircleCharacterLineColor = new Color32(137, 209, 219, 255);
        colorRes.ActiveCircleCharacterActive = new Color32(163, 228, 246, 255);
        colorRes.DisabledCircleBackgroundColor = new Color32(83, 189, 204, 255);
        colorRes.DisabledCircleBackgroundBorder = new Color32(56, 150, 172, 255);
        colorRes.DisabledCircleActiveArea = new Color32(93, 193, 218, 255);
        colorRes.CircleConnectionLineColor = new Color32(58, 163, 178, 255);

        return colorRes;
    }

    private static ColorResource SetGreen()
    {
        // Green theme. Every builder sets all fourteen slots, so no slot is left at the zeroed
        // default.
        return new ColorResource
        {
            Color = ColorVariations.Green,
            LogoTextColor = new Color32(17, 62, 13, 255),
            IconsButtonsColor = new Color32(30, 201, 7, 255),
            PlayButtonTextColor = new Color32(11, 64, 7, 255),
            BackgroundColor = new Color32(117, 225, 108, 255),
            ActiveCircleBackgroundColor = new Color32(28, 158, 17, 255),
            ActiveCircleBackgroundBorder = new Color32(21, 107, 13, 255),
            ActiveCircleActiveArea = new Color32(71, 227, 58, 255),
            ActiveCircleCharacterCenterColor = new Color32(16, 94, 10, 255),
            ActiveCircleCharacterLineColor = new Color32(86, 205, 45, 255),
            ActiveCircleCharacterActive = new Color32(75, 125, 25, 255),
            DisabledCircleBackgroundColor = new Color32(52, 181, 41, 255),
            DisabledCircleBackgroundBorder = new Color32(41, 150, 31, 255),
            DisabledCircleActiveArea = new Color32(68, 191, 58, 255),
            CircleConnectionLineColor = new Color32(21, 131, 11, 255)
        };
    }

    private static ColorResource SetYellow()
    {
        // Yellow theme. Several roles share a value here, for example the disabled circle slots
        // repeat the active circle background and border.
        return new ColorResource
        {
            Color = ColorVariations.Yellow,
            LogoTextColor = new Color32(62, 62, 15, 255),
            IconsButtonsColor = new Color32(255, 255, 0, 255),
            PlayButtonTextColor = new Color32(101, 101, 22, 255),
            BackgroundColor = new Color32(255, 255, 0, 255),
            ActiveCircleBackgroundColor = new Color32(215, 215, 0, 255),
            ActiveCircleBackgroundBorder = new Color32(111, 111, 13, 255),
            ActiveCircleActiveArea = new Color32(255, 255, 0, 255),
            ActiveCircleCharacterCenterColor = new Color32(101, 101, 22, 255),
            ActiveCircleCharacterLineColor = new Color32(154, 154, 31, 255),
            ActiveCircleCharacterActive = new Color32(137, 137, 0, 255),
            DisabledCircleBackgroundColor = new Color32(215, 215, 0, 255),
            DisabledCircleBackgroundBorder = new Color32(111, 111, 13, 255),
            DisabledCircleActiveArea = new Color32(255, 255, 0, 255),
            CircleConnectionLineColor = new Color32(139, 139, 17, 255)
        };
    }

    private static ColorResource SetBlack()
    {
        // Black theme: every slot is opaque (0, 0, 0, 255), so all roles render the same.
        return new ColorResource
        {
            Color = ColorVariations.Black,
            LogoTextColor = new Color32(0, 0, 0, 255),
            IconsButtonsColor = new Color32(0, 0, 0, 255),
            PlayButtonTextColor = new Color32(0, 0, 0, 255),
            BackgroundColor = new Color32(0, 0, 0, 255),
            ActiveCircleBackgroundColor = new Color32(0, 0, 0, 255),
            ActiveCircleBackgroundBorder = new Color32(0, 0, 0, 255),
            ActiveCircleActiveArea = new Color32(0, 0, 0, 255),
            ActiveCircleCharacterCenterColor = new Color32(0, 0, 0, 255),
            ActiveCircleCharacterLineColor = new Color32(0, 0, 0, 255),
            ActiveCircleCharacterActive = new Color32(0, 0, 0, 255),
            DisabledCircleBackgroundColor = new Color32(0, 0, 0, 255),
            DisabledCircleBackgroundBorder = new Color32(0, 0, 0, 255),
            DisabledCircleActiveArea = new Color32(0, 0, 0, 255),
            CircleConnectionLineColor = new Color32(0, 0, 0, 255)
        };
    }

    private static ColorResource SetOrange()
    {
        // Orange theme. As in the light green, purple and red builders, the three disabled circle
        // slots copy the matching active circle values.
        return new ColorResource
        {
            Color = ColorVariations.Orange,
            LogoTextColor = new Color32(68, 44, 3, 255),
            IconsButtonsColor = new Color32(232, 166, 29, 255),
            PlayButtonTextColor = new Color32(116, 83, 16, 255),
            BackgroundColor = new Color32(255, 184, 30, 255),
            ActiveCircleBackgroundColor = new Color32(206, 154, 42, 255),
            ActiveCircleBackgroundBorder = new Color32(109, 78, 12, 255),
            ActiveCircleActiveArea = new Color32(255, 203, 92, 255),
            ActiveCircleCharacterCenterColor = new Color32(122, 88, 16, 255),
            ActiveCircleCharacterLineColor = new Color32(240, 187, 74, 255),
            ActiveCircleCharacterActive = new Color32(163, 119, 28, 255),
            DisabledCircleBackgroundColor = new Color32(206, 154, 42, 255),
            DisabledCircleBackgroundBorder = new Color32(109, 78, 12, 255),
            DisabledCircleActiveArea = new Color32(255, 203, 92, 255),
            CircleConnectionLineColor = new Color32(159, 114, 18, 255)
        };
    }

    private static ColorResource SetLightGreen()
    {
        // Light green theme, built the same way as the other builders.
        return new ColorResource
        {
            Color = ColorVariations.LightGreen,
            LogoTextColor = new Color32(25, 92, 20, 255),
            IconsButtonsColor = new Color32(110, 204, 102, 255),
            PlayButtonTextColor = new Color32(20, 116, 13, 255),
            BackgroundColor = new Color32(182, 255, 176, 255),
            ActiveCircleBackgroundColor = new Color32(147, 214, 141, 255),
            ActiveCircleBackgroundBorder = new Color32(60, 133, 54, 255),
            ActiveCircleActiveArea = new Color32(185, 248, 180, 255),
            ActiveCircleCharacterCenterColor = new Color32(32, 105, 26, 255),
            ActiveCircleCharacterLineColor = new Color32(181, 238, 177, 255),
            ActiveCircleCharacterActive = new Color32(91, 191, 83, 255),
            DisabledCircleBackgroundColor = new Color32(147, 214, 141, 255),
            DisabledCircleBackgroundBorder = new Color32(60, 133, 54, 255),
            DisabledCircleActiveArea = new Color32(185, 248, 180, 255),
            CircleConnectionLineColor = new Color32(92, 172, 84, 255)
        };
    }

    private static ColorResource SetPurple()
    {
        // Purple theme, built the same way as the other builders.
        return new ColorResource
        {
            Color = ColorVariations.Purple,
            LogoTextColor = new Color32(63, 16, 84, 255),
            IconsButtonsColor = new Color32(167, 68, 210, 255),
            PlayButtonTextColor = new Color32(84, 28, 109, 255),
            BackgroundColor = new Color32(198, 90, 246, 255),
            ActiveCircleBackgroundColor = new Color32(177, 81, 219, 255),
            ActiveCircleBackgroundBorder = new Color32(87, 30, 112, 255),
            ActiveCircleActiveArea = new Color32(215, 136, 249, 255),
            ActiveCircleCharacterCenterColor = new Color32(81, 19, 109, 255),
            ActiveCircleCharacterLineColor = new Color32(211, 123, 249, 255),
            ActiveCircleCharacterActive = new Color32(150, 70, 186, 255),
            DisabledCircleBackgroundColor = new Color32(177, 81, 219, 255),
            DisabledCircleBackgroundBorder = new Color32(87, 30, 112, 255),
            DisabledCircleActiveArea = new Color32(215, 136, 249, 255),
            CircleConnectionLineColor = new Color32(125, 59, 154, 255)
        };
    }

    private static ColorResource SetRed()
    {
        // Red theme, built the same way as the other builders.
        return new ColorResource
        {
            Color = ColorVariations.Red,
            LogoTextColor = new Color32(98, 16, 16, 255),
            IconsButtonsColor = new Color32(191, 62, 62, 255),
            PlayButtonTextColor = new Color32(114, 27, 27, 255),
            BackgroundColor = new Color32(251, 85, 85, 255),
            ActiveCircleBackgroundColor = new Color32(199, 64, 64, 255),
            ActiveCircleBackgroundBorder = new Color32(124, 25, 25, 255),
            ActiveCircleActiveArea = new Color32(248, 98, 98, 255),
            ActiveCircleCharacterCenterColor = new Color32(120, 32, 32, 255),
            ActiveCircleCharacterLineColor = new Color32(238, 117, 117, 255),
            ActiveCircleCharacterActive = new Color32(169, 55, 55, 255),
            DisabledCircleBackgroundColor = new Color32(199, 64, 64, 255),
            DisabledCircleBackgroundBorder = new Color32(124, 25, 25, 255),
            DisabledCircleActiveArea = new Color32(248, 98, 98, 255),
            CircleConnectionLineColor = new Color32(169, 35, 35, 255)
        };
    }
}
