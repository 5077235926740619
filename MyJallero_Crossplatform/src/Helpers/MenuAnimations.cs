/*
 * Runs two image animations. Rotate turns an image by a set amount from its current angle over 800
 * ms. FlyIn makes an image visible and drops it from 100 units above into place with a bounce.
 */
using Xamarin.Forms;

namespace MyJallero_Crossplatform.Helpers
{
    public class MenuAnimations
    {

        public void Rotate(Image image, int rotationAmount)
        {
            // Starts from the current angle, so repeated calls add up: two calls of 90 from 0 end
            // at 180.
            Animation rotateAnim = new Animation(d => image.Rotation = d, image.Rotation, (image.Rotation + rotationAmount), Easing.CubicOut);
            rotateAnim.Commit(image, "Rotate", 16, 800, null, null, () => false);
        }

        public void FlyIn(Image image, uint time)
        {
            image.IsVisible = true;
            Animation flyIn = new Animation();

            Animation yAnim = new Animation(d => image.TranslationY = d, -100, 0, Easing.BounceOut);
            flyIn.Add(0, 1, yAnim);
            flyIn.Commit(image, "FlyIn", 16, time, null, null, () => false);
        }
    }
}
