public class LaneInfo
{
}
