// Stand-in for the inspector property package's NotNullAttribute, which flags an unset reference in the editor (editor package stand-in).
using System;

namespace PropertyModPackages
{
	public class NotNullAttribute : Attribute
	{
	}
}
