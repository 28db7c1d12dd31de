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

    public override string ToString() => Name;
}
