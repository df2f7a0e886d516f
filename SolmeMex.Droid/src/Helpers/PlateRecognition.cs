/*
 * Declares an internal class whose only member is an empty constructor.
 */
namespace SolmeMex.Droid.Helpers
{
    class PlateRecognition
    {
        public PlateRecognition()
        {
            
        }


    }
}
