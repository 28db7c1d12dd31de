public class LogicTrafficLight
{
}
