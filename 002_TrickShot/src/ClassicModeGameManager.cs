/// <summary>
/// A GameManager subclass with an empty body, so it inherits all of its behaviour unchanged.
/// </summary>
public class ClassicModeGameManager : GameManager
{
}
