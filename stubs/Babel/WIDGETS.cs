// Stand-in for the Babel I/O board SDK's widget modules, whose parameters a station sets on the board.
namespace Babel
{
    public enum WIDGETS
    {
        BUTTONS,
    }
}
