// Stand-in for Beebyte Obfuscator's SkipRename attribute (no obfuscator runs here: it marks names only).
using System;

namespace Beebyte.Obfuscator
{
	[AttributeUsage(AttributeTargets.All)]
	public class SkipRenameAttribute : Attribute { }
}
