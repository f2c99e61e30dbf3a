// Stand-in for the Supersonic ads SDK's SupersonicPlacement: the game only names it, in its SupersonicIAgent interface; no ads are available, so none is ever made.
public class SupersonicPlacement
{
}
