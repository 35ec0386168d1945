/// <summary>
/// Loading speeds where a larger number is slower: slow 10, normal 5, quick 1.
/// </summary>
public enum LoadingVecolity
{

    slow = 10,

    normal = 5,

    quick = 1
}
