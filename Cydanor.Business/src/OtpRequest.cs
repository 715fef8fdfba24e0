/*
 * Carries OTP verification: the request sends the mobile number, a Resend int, the previous OTP
 * and the institute id, and the response returns Data as plain strings.
 */
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
	public class OTPVerificationResponse:BaseResponse
	{

		public List<string> Data { get; set;}
	}
	
	public class OTPVerificationRequest
	{
		
		public string Mobile { get; set;}
		public int Resend { get; set;}
		public string PrevOTP { get; set;}
		public string InstituteID { get; set;}
		
	}
}
