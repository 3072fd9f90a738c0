/// <summary>
/// Turns a radio enum value into a channel number and asks SoundManager to play it at the GUI
/// camera's transform.
/// </summary>
public class MilitaryRadio
{
	public enum eType
	{
		none	=	0,
		radio_1		=	1,	
		radio_2		=	2,
		radio_3		=	3,
		radio_4		=	4,
		radio_5		=	5,
		radio_6		=	6,
		radio_7		=	7,
		radio_8		=	8,
		radio_9		=	9,
		radio_10	=	10,
	}


	/// <summary>
	/// Each radio_n maps to channel 10n - 5, so radio_3 gives 25; none leaves channel at 0 and
	/// nothing plays.
	/// </summary>
	public static void PlayMilitaryRadio(eType type)
	{
		int channel = 0;
		switch (type)
		{
			case eType.radio_1:
				channel = 5;
				break;
			case eType.radio_2:
				channel = 15;
				break;
			case eType.radio_3:
				channel = 25;
				break;
			case eType.radio_4:
				channel = 35;
				break;
			case eType.radio_5:
				channel = 45;
				break;
			case eType.radio_6:
				channel = 55;
				break;
			case eType.radio_7:
				channel = 65;
				break;
			case eType.radio_8:
				channel = 75;
				break;
			case eType.radio_9:
				channel = 85;
				break;
			case eType.radio_10:
				channel = 95;
				break;
		}

		if (channel != 0)
		{
			SoundManager.Instance.PlayMilitaryRadio(CGame.Instance.GUICamera.transform, channel);
		}
	}





}
