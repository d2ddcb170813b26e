using System;

namespace TorvoLor.Framework
{
	/// <summary>
	/// The groups a story action is listed under.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class NodeCategoryAttribute : Attribute
	{
		public readonly string[] categories;

		public NodeCategoryAttribute(params string[] categories)
		{
			this.categories = categories;
		}
	}
}
