public class JALTALORPlayerReservePoints
{
}
