using System;

namespace NationalInstruments.PinMapFramework.Editor
{
	/// <summary>base class for all editors that can cut/delete their element.</summary>
	class DeletableNodeEditor : NodeEditor
	{
		public override Boolean CanCut(Boolean justDelete = false)
		{
			return true;
		}
	}
}
