/// <summary>
/// Ten shoe styles, Shoes1 at 0 through Shoes10 at 9.
/// </summary>
public enum Shoes
{
    Shoes1, Shoes2, Shoes3, Shoes4, Shoes5, Shoes6, Shoes7, Shoes8, 
    Shoes9, Shoes10
}
