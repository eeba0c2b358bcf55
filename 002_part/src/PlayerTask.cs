/*
 * Plain data record for one player task: its id, progress, completion flag and time. The flag
 * starts false and the time at DateTime.MinValue until set.
 */
using System;


	public class PlayerTask
	{
		/** 任务id **/
		private int taskId ;
		/** 任务进度 **/
		private int progress ;
		/** 任务是否完成 **/
		private Boolean isComplete ;
		/** 任务时间 **/
		private DateTime time ;
		
		public int TaskId
		{
			get{return taskId ;}
			set{taskId = value;}
		}
		public int Progress
		{
			get{return progress ;}
			set{progress = value;}
		}
		public Boolean IsComplete
		{
			get{return isComplete ;}
			set{isComplete = value;}
		}
		public DateTime Time
		{
			get{return time ;}
			set{time = value;}
		}
	}
