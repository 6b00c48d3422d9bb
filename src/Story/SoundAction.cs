/*
 * Frame action that loads one sound effect by asset name and plays it at a set volume and pitch.
 * SetSoundFile must be called before Load, because Load reads filename.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace SkyDiveGame.Story
{
    class SoundAction : FrameAction
    {
        string filename;
        SoundEffect soundEffect;
        float volume;
        float pitch;

        public SoundAction()
        {
        }

        public override void Load(ref ContentManager content)
        {
            // Any load failure leaves soundEffect null, which makes Play a silent no-op instead of
            // throwing.
            try
            {
                soundEffect = content.Load<SoundEffect>(filename);
            }
            catch (System.Exception)
            {
                soundEffect = null;
            }

            base.Load(ref content);
        }

        /// <summary>
        /// Volume and pitch start at 0 if never set, so Play would then run at zero volume.
        /// </summary>
        public void SetParam(float volume, float pitch)
        {
            this.volume = volume;
            this.pitch = pitch;
        }

        public void SetSoundFile(string filename)
        {
            this.filename = filename;
        }

        public override void Play()
        {
            if (soundEffect != null)
                soundEffect.Play(volume, pitch, 0f);
        }
    }
}
