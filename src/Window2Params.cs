/// <summary>
/// The base of every window's open parameters: WindowManager2 hands them to Window2.Open, and each
/// window casts them to its own parameter class.
/// </summary>
public class Window2Params {
}
