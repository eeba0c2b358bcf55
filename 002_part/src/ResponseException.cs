using System;

public class ResponseException : Exception {
	
	private int errorCode;
	private string errorMsg;
	
	public ResponseException(int code, string msg) : base(msg) {
		this.errorCode = code;
		this.errorMsg = msg;
	}
	
	public int ErrorCode {
		get {
			return this.errorCode;
		}
	}
	
	public string ErrorMsg {
		get {
			return this.errorMsg;
		}
	}
}
