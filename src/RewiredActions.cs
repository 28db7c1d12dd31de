/// <summary>
/// The input action ids, as the input editor generates them; the inspector lists these for the
/// fields marked ActionIdProperty.
/// </summary>
public static partial class RewiredActions
{
}
