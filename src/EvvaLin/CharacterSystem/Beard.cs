/// <summary>
/// Beard has None at 0 then nine styles; Body has eight.
/// </summary>
public enum Beard { None, Beard1, Beard2, Beard3, Beard4, Beard5, Beard6, Beard7, Beard8, Beard9 }
public enum Body { Body1, Body2, Body3, Body4, Body5, Body6, Body7, Body8}
