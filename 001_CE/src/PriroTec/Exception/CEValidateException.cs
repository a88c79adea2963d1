/*
 * Element and validation exceptions derived from CEException. CEValidateException carries an
 * EValidateError code naming the rule that failed, and it defaults to EVE_OK when built without
 * arguments.
 */
using System;


namespace CE.PriroTec.Exception
{
	public class CEElementException : CEException
	{
		public CEElementException()
		{
		}

		public CEElementException(string sMessage)
			: base(sMessage)
		{
		}
	}

	public class CEValidateException : CEException
	{
		public enum EValidateError
		{
			EVE_OK				= 0,
			EVE_REQUIRED		= 1,
			EVE_MIN_EXCLUSIVE	= 2,
			EVE_MAX_EXCLUSIVE	= 3,
			EVE_MIN_INCLUSIVE	= 4,
			EVE_MAX_INCLUSIVE	= 5,
			EVE_FORMAT			= 6,
		}

		EValidateError	m_validateError = CE.PriroTec.Exception.CEValidateException.EValidateError.EVE_OK;

		public CEValidateException()
		{
		}

		public CEValidateException(EValidateError validateError, string sMessage)
			: base(sMessage)
		{
			m_validateError = validateError;
		}

		public EValidateError p_validateError
		{
			get { return m_validateError;}
		}
	}
}
