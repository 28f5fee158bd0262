/*
 * Parameter contract that invokes a given delegate and returns an int result.
 */
using System;

namespace Red
{
	public interface RedPointParamBase
	{
		int Invoke(Delegate func);
	}
}
