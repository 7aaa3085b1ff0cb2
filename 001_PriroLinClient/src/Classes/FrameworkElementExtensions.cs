/*
 * Walks up the element's logical parent chain to the enclosing client window. If none is found, it
 * falls back to the application's main window.
 */
using PriroLin.Common.Client;
using System.Windows;

namespace PriroLin.Client.Classes;

public static class FrameworkElementExtensions
{
	public static PriroLinClient GetParentClient(this FrameworkElement frameworkElement)
	{
		while (frameworkElement is not null)
		{
			if (frameworkElement is PriroLinClient client)
				return client;

			frameworkElement = (FrameworkElement)frameworkElement.Parent;
		}

		return (PriroLinClient)Application.Current.MainWindow;
	}
}
