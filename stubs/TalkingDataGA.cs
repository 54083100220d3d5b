// Stand-in for the TalkingData analytics SDK: TalkingDataGA (does nothing), written from its callers.
public class TalkingDataGA
{
	public static void DoSDKCallQuit()
	{
	}
}
