/*
 * Holds the end-game reply: friends' scores, experience gained, record flags and gold; the friend
 * list starts empty.
 */
using System.Collections.Generic;

namespace PlayerProto {
	
	public class ResponseMsgProto {
		
		public class ResponseEndGameCmd {
			public List<PlayerFriendScoreMsg> player_friend_score_msgs = new List<PlayerFriendScoreMsg>();
			public int add_exp;
			public bool is_historymaxscore;
			public bool is_weekmaxscore;
			public int gold;
		}
	}
}
