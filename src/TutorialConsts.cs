/*
 * Names the tutorial section IDs and groups them into core, all and gameplay lists. Each property
 * builds a new list on every get, so callers can modify the result without affecting anyone else.
 */
using System.Collections.Generic;
using System.Linq;

public static class TutorialConsts
{
	public const string 					PurposeSection 				= "purpose";
	public const string 					DragSecondBlockSection 		= "dragSecondBlock";
	public const string 					BlockRotationSection 		= "blockRotation";
	public const string 					MaxClusterSection 			= "maxCluster";

	public const string 					PurposeReminderSection 		= "purposeReminder";
	public const string 					ExtraLifeSection 			= "extraLife";
	public const string 					BlockSwapSection 			= "blockSwap";
	public const string 					ThemeshopSection 			= "themeShop";

	public static IList<string> 			CoreTutorialSections 		
	{ 
		get 
		{ 
			return new List<string>
			{
				PurposeSection,
				DragSecondBlockSection,
				BlockRotationSection,
				MaxClusterSection,
			};
		}
	}

	public static IList<string> 			AllTutorialSections			
	{
		get
		{ 
			// The four core sections followed by the four others, eight in total.
			List<string> sections = CoreTutorialSections.ToList();
			sections.AddRange(new List<string>
			{
				PurposeReminderSection,
				ExtraLifeSection,
				BlockSwapSection,
				ThemeshopSection,
			});

			return sections;
		}
	}

	// Contains the main tutorial sections which are part of GameScene (not the shop).
	public static IList<string> 			GameplayTutorialSections	
	{
		get
		{
			// Every section except themeShop. ExternalAnalyticsBroadcaster reports only sections
			// that are not in this list.
			return new List<string>
			{
				PurposeSection,
				DragSecondBlockSection,
				BlockRotationSection,
				MaxClusterSection,
				PurposeReminderSection,
				ExtraLifeSection,
				BlockSwapSection,
			};
		}
	}
}
