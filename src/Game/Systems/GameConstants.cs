/*
 * Holds fixed game values and derives Goomie variation indices from the current level's LevelID
 * and stage.
 */
using UnityEngine;
using Engine.Core;
using Engine.Systems;
using Game.UserData;
using Game.UserInterface.SpecialWindows;
using Game.Systems;

using Engine.Systems.GUISys;

namespace Game.Systems
{
	public class GameConstants 
	{
		// Screen Dimensions: I can't believe it's not all iPhone!
		public static int	SCREEN_WIDTH				    { get{ return 768;   } }
		public static int	SCREEN_HEIGHT				    { get{ return 1024;  } }

		// Utilities:
		public static float	DEGREE_TO_RADIAN		        { get{ return 0.017453292f; } }
		public static float	RADIAN_TO_DEGREE		        { get{ return 57.29578f;	} }
		
        public static int   MAX_TARGET_AMNT             { get{ return 8; } }
		        
        public static int MAX_KEYS_PER_LEVEL { get { return 4; } }

        public static int CalculateGoomieColor()
        {
            return Game.GameObjects.LargeGear.currentLevel.LevelID % 5;
        }

        /// <summary>
        /// Adds stageID + 1 to LevelID mod 6 and subtracts 6 at most once; LevelID 11 in stage 2
        /// gives 5 + 2 + 1 = 8, then 2.
        /// </summary>
        public static int CalculateGoomieHeadVariation()
        {
            int nGoomieHead = (Game.GameObjects.LargeGear.currentLevel.LevelID % 6) + Game.GameObjects.LargeGear.currentLevel.stage.stageID + 1;
            if (nGoomieHead >= 6)
                nGoomieHead -= 6;

            return nGoomieHead;
        }

        public static int CalculateGoomieBody() //3 bodies 1,2,3
        {
            // LevelID mod 7 plus 1 gives 1..7 for non-negative IDs, and the loop folds 4..7 down
            // by 3, so 7 becomes 4 and then 1.
            int nGoomieBody = (Game.GameObjects.LargeGear.currentLevel.LevelID % 7) + 1;

            while(nGoomieBody >= 4)
            {
                nGoomieBody -= 3;
            }

            return nGoomieBody;
        }
	}
}
