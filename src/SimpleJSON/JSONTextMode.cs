/*
 * Two-value enum choosing between compact and indented text output.
 */
namespace SimpleJSON
{
	public enum JSONTextMode { Compact, Indent }
}
