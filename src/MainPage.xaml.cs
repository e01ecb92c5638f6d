/*
 * Counter page: each button click increments count, sets singular or plural button text, and
 * announces it to screen readers.
 */
using PrinceStars;

namespace HotNewsUpdates;

public partial class MainPage : ContentPage
{
	int count = 0;

    public MainPage(IGraphicsServices g, IDeviceServices d)
	{
		InitializeComponent();
	}

	private void OnCounterClicked(object sender, EventArgs e)
	{
		count++;

		if (count == 1)
			CounterBtn.Text = $"Clicked {count} time";
		else
			CounterBtn.Text = $"Clicked {count} times";

		SemanticScreenReader.Announce(CounterBtn.Text);
	}
}
