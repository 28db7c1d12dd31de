// Stand-in for the Babel I/O board SDK's signal identifiers (a device SDK; plain stand-in).
public class BabelSignal
{
    public static readonly BabelSignal SetQuizMode = new BabelSignal("SetQuizMode");
    public static readonly BabelSignal SetQuizTime = new BabelSignal("SetQuizTime");

    public readonly string Name;

    public BabelSignal(string name)
    {
        Name = name;
    }

    /// <summary>The board's signals: none without a board.</summary>
    public static System.Collections.Generic.List<BabelSignal> GetAllSignals() => new System.Collections.Generic.List<BabelSignal>();

    public override string ToString() => Name;
}
