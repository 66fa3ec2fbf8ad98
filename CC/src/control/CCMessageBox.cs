/*
 * Declares the handler signature for events carrying GEmotionListItemEventArgs.
 */
namespace CC.control
{
    public delegate void GEmotionListItemEventHandler(object sender, GEmotionListItemEventArgs e);
}
