/*
 * Carries a server error's numeric code together with its message, read through ErrorCode and
 * ErrorMsg.
 */
using System;

public class ResponseException : Exception {
	
	private int errorCode;
	
	public ResponseException(int code, string msg) : base(msg) {
		this.errorCode = code;
	}
	
	public int ErrorCode {
		get {
			return this.errorCode;
		}
	}
	
	public string ErrorMsg {
		get {
			return this.Message;
		}
	}
}
