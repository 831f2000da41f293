/// <summary>
/// Twenty-three eye styles, Eyes1 at 0 through Eyes23 at 22.
/// </summary>
public enum Eyes { 
    Eyes1, Eyes2, Eyes3, Eyes4, Eyes5, Eyes6, Eyes7, Eyes8, Eyes9, Eyes10, 
    Eyes11, Eyes12, Eyes13, Eyes14, Eyes15, Eyes16, Eyes17, Eyes18, Eyes19,
    Eyes20, Eyes21, Eyes22, Eyes23 
}
