// Stand-in for NGUI's UISlider: a progress bar the player drags; the game only sets and reads its value.
public class UISlider : UIProgressBar
{
}
