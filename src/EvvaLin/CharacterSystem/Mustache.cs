/// <summary>
/// None is 0, so Mustache1 through Mustache10 match 1 to 10.
/// </summary>
public enum Mustache
{
    None, Mustache1, Mustache2, Mustache3, Mustache4, Mustache5, Mustache6, 
    Mustache7, Mustache8, Mustache9, Mustache10
}
