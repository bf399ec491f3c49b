/*
 * Link target in a field view: it holds a LinkId and a Side, and its GoToLinkId command raises
 * GoToLinkIdTemplate with this object as sender, so a handler can read both values from it.
 */
using SollaRo.Razl.Models;
using SollaRo.Razl.Support;
using System;

namespace SollaRo.Razl.ViewModel
{
	public class SitecoreFieldLink
	{
		public SitecoreFieldLink()
		{
			InitCommands();
		}
		public Guid LinkId { get; set; }
		public Side Side { get; set; }
		public RelayCommand GoToLinkId { get; private set; }
		private void InitCommands()
		{
			GoToLinkId = new RelayCommand(OnGoToLinkIdTemplate);
		}

		public event EventHandler GoToLinkIdTemplate;
		protected void OnGoToLinkIdTemplate()
		{
			if (GoToLinkIdTemplate != null) GoToLinkIdTemplate(this, new EventArgs());
		}
	}
}
