/*
 * One friend's row in a score ranking: id, name, score, rank.
 */
namespace PlayerProto {
	
	public class PlayerFriendScoreMsg {
		public string player_id;
		public string name;
		public int score;
		public int rank;
	}
}
