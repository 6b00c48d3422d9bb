/*
 * Subclass of GameplayText that adds nothing, so it behaves exactly like GameplayText.
 */
namespace SkyDiveGame
{
    class DialogueText : GameplayText
    {
        public DialogueText()
        {

        }
    }
}
