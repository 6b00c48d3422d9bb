using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace SkyDiveGame.Story
{
	/// <summary>
	/// Plays a list of frames in order, blending each into the next with a shader transition and
	/// optionally clipping a frame to a stencil rectangle. Transition i leads into frame i, so the
	/// transition list needs at least one entry per frame.
	/// </summary>
	class Scene : DrawableGameComponent
	{
		#region Fields
		ContentManager content;
		GraphicsDevice device;
		SpriteBatch spriteBatch;
		RenderTarget2D transitionRT;

		PresentationParameters pp;

		Texture2D transitionControlTexture;
		Texture2D blankTexture;

		Effect distortionEffect;
		Effect fadeEffect;
		Effect wipeEffect;
		float TransitionPosition = 0;

		DepthStencilState stencilStateOne;
		BlendState blendStateOne;
		DepthStencilState stencilStateTwo;

        List<Frame> frameList;
        List<Transition> transitionList;

		SceneState state;

		int duration;
		int time;

		int frameTime;				//Time Since Frame Began
		int nextFrameTime;			//Time Since Transition Began
		int frameDuration;			//Duration of Current Frame
		/// <summary>
		/// Holds -1 while the opening transition brings in frame 0, and reaches frameList.Count
		/// when the scene has run out of frames.
		/// </summary>
		int currentFrame;			//Range from -1 to frameList.Count

		bool inTransition;			//Enables Transition Methods
		float transitionTime;		//Time Since Transition Began
		int transitionDuration;		//Duration of current Transition
		TransitionType currentTransition;	// Transition Type of current transition

		/// <summary>
		/// Flags that can be combined: Both is Current | Next, and masks are tested with bitwise
		/// AND.
		/// </summary>
		enum SceneStencilState
		{
			None	= 0,
			Current	= 1,
			Next	= 2,
			Both	= 3
		}
		SceneStencilState sStencilState;

		Scheduler scheduler;
		#endregion

		#region Initialization
		public Scene(Game game)
			: base(game)
		{
			frameList = new List<Frame>();
            transitionList = new List<Transition>();
			state = SceneState.UnInitialized;
			scheduler = new Scheduler();

			loop = false;
		}

		public override void Initialize()
		{
			// The scheduler gets references to the same lists, so frames or transitions added
			// after this point are still seen by it.
			scheduler.Initialize(ref frameList, ref transitionList);

			stencilStateOne = new DepthStencilState();
			stencilStateOne.StencilEnable = true;
			// Always together with Replace writes 1 into the stencil buffer wherever the mask
			// rectangle is drawn.
			stencilStateOne.StencilFunction = CompareFunction.Always;
			stencilStateOne.StencilPass = StencilOperation.Replace;
			stencilStateOne.ReferenceStencil = 1;
			stencilStateOne.DepthBufferEnable = false;

			// Overwrites the target instead of blending, so the mask quad's alpha has no effect on
			// what is written.
			blendStateOne = new BlendState();
			blendStateOne.AlphaSourceBlend = Blend.One;
			blendStateOne.AlphaDestinationBlend = Blend.Zero;
			blendStateOne.ColorSourceBlend = Blend.One;
			blendStateOne.ColorDestinationBlend = Blend.Zero;

			stencilStateTwo = new DepthStencilState();
			stencilStateTwo.StencilEnable = true;
			// Equal with reference 1 passes only where the mask wrote 1 over the cleared 0.
			stencilStateTwo.StencilFunction = CompareFunction.Equal;
			stencilStateTwo.ReferenceStencil = 1;

			sStencilState = SceneStencilState.None;

			base.Initialize();
		}

		/// <summary>
		/// Play stores this value, and the Stopped branch of Update plays the scene again only when
		/// it is true.
		/// </summary>
		bool loop;		// Horrible Hack to pass a parameter through the scheduler to control looping

		protected override void LoadContent()
		{
			if (content == null)
			{
				content = new ContentManager(Game.Services);
				content.RootDirectory = "Content";
			}

			device = GraphicsDevice;
			spriteBatch = new SpriteBatch(device);
			pp = device.PresentationParameters;


			// The fixed 1920x1080 size does not follow the back buffer. Depth24Stencil8 is needed
			// because the stencil mask is also drawn into this target.
			transitionRT = new RenderTarget2D(device,
				1920, 1080,
				true, SurfaceFormat.Color, DepthFormat.Depth24Stencil8);

			distortionEffect = content.Load<Effect>(@"Shaders/Story/Distortion");
			fadeEffect = content.Load<Effect>(@"Shaders/Story/Fade");
			wipeEffect = content.Load<Effect>(@"Shaders/Story/WipeEffect");

			blankTexture = content.Load<Texture2D>(@"blank");

			// Duration is the sum of all frame durations in milliseconds, for example frames of
			// 2000 and 3000 give 5000. Frames added after LoadContent are not counted.
			duration = 0;
			foreach (Frame f in frameList)
			{
				duration += f.GetDuration();
				f.Load(ref content);
			}

			state = SceneState.Ready;
			base.LoadContent();
		}

		/// <summary>
		/// Unload all unmanaged resources used by the Scene class.
		/// </summary>
		public void Unload()
		{
			if (content != null)
			{
				content.Unload();
				content.Dispose();
			}

			UnloadContent();
		}

		/// <summary>
		/// Release unmanaged resources used by the Scene class.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			stencilStateOne.Dispose();
			stencilStateTwo.Dispose();
			blendStateOne.Dispose();
			transitionRT.Dispose();
			spriteBatch.Dispose();

			base.Dispose(disposing);
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Add a new Frame to the back of the Scene
		/// </summary>
		/// <param name="frame">
		/// The Frame to be added to the scene.
		/// </param>
		public void AddFrame(Frame frame)
		{
			frameList.Add(frame);
		}

		/// <summary>
		/// Remove a Frame from the Frame List.
		/// </summary>
		/// <param name="index">
		/// The index of the Frame to be removed from the list.
		/// </param>
		public void RemoveFrame(int index)
		{
			frameList.RemoveAt(index);
		}

		/// <summary>
		/// Add a Transition to the end of the Transition List.
		/// </summary>
		/// <param name="transition">
		/// Transition to be added to the TransitionList.
		/// </param>
        public void AddTransition(Transition transition)
        {
            transitionList.Add(transition);
        }

		/// <summary>
		/// Remove a Transition from the Transition List.
		/// </summary>
		/// <param name="index">
		/// Index to remove from the Transition List.
		/// </param>
		public void RemoveTransition(int index)
		{
			transitionList.RemoveAt(index);
		}

		/// <summary>
		/// Retrieve the duration of the scene.
		/// </summary>
		/// <returns>
		/// Returns the duration of the Scene in milliseconds.
		/// </returns>
		public int GetDuration()
		{
			return duration;
		}
		/// <summary>
		/// Play the animation - Setup all the variables needed to play the scene and transition between frames.
		/// </summary>
		/// <param name="looping">
		/// A bool to determine whether to loop the Scene when it is done (true) or Stop the playback (false).
		/// </param>
		public void Play(bool looping)
		{
			loop = looping;
			// A second Play call while running changes only the loop flag and does not restart the
			// scene.
			if (state == SceneState.Running)
				return;
			if (state == SceneState.UnInitialized)
				Initialize();
			if (frameList.Count == 0)
				return;

			frameDuration = frameList[0].GetDuration();
			// Index 0 is read without a check, so an empty transition list throws here once there
			// are frames.
			transitionDuration = transitionList[0].GetDuration();
			frameTime = 0;
			nextFrameTime = 0;
			transitionTime = 0f;
			currentTransition = transitionList[0].GetTransitionType();
			transitionList[0].GetTexture(out transitionControlTexture);
			inTransition = true;

			// Starting at -1 means the first transition fades from black into frame 0.
			currentFrame = -1;

			// Only Next can be set here; stencil flags left over from a previous run are kept
			// unless they are overwritten later.
			if (frameList[0].HasStencilMask())
				sStencilState = SceneStencilState.Next;

			state = SceneState.Running;
			scheduler.Reset();
			time = 0;
		}
		#endregion

		#region Local Methods
		private void AdvanceTransition()
		{
			currentTransition = transitionList[currentFrame+1].GetTransitionType();
			transitionDuration = transitionList[currentFrame+1].GetDuration();
			transitionList[currentFrame + 1].GetTexture(out transitionControlTexture);
			transitionTime = 0f;
			// Always 0, so the next frame's clock starts again at the beginning of this
			// transition.
			nextFrameTime = (int)transitionTime;
			// With transitionTime at 0 this is 0, or NaN when the duration is 0.
			TransitionPosition = transitionTime / transitionDuration;
		}

		private bool AdvanceFrame()
		{
			// Flags are rebuilt from scratch for the new current frame and its successor.
			sStencilState = SceneStencilState.None;

			// Incremented before the check, so the final call moves currentFrame to Count and
			// stops the scene.
			if (++currentFrame >= frameList.Count)
			{
				state = SceneState.Stopped;
				return true;
			}

			// The new frame inherits the time already spent in the transition that brought it in,
			// so its duration includes the overlap.
			frameTime = nextFrameTime;
			frameDuration = frameList[currentFrame].GetDuration();

			if (frameList[currentFrame].HasStencilMask())
				sStencilState |= SceneStencilState.Current;
			if (currentFrame + 1 < frameList.Count && 
				frameList[currentFrame+1].HasStencilMask())
			{
				sStencilState |= SceneStencilState.Next;
			}
			return false;
		}
		#endregion

		#region Updates
		public override void Update(GameTime gameTime)
		{
			switch (state)
			{
				case SceneState.UnInitialized:
					break;
				case SceneState.Ready:
					break;
				case SceneState.Running:
					// The whole milliseconds of the elapsed time, whole seconds included.
					int dt = (int)gameTime.ElapsedGameTime.TotalMilliseconds;
					// Only one scheduler action is handled per update. During the opening
					// transition (currentFrame -1) the first End or Begin action moves to frame 0.
					switch (scheduler.Update(dt))
					{
						case SchedulerActions.BeginTransition:
							inTransition = true;
							AdvanceTransition();
							break;
						case SchedulerActions.EndTransition:
							inTransition = false;
							if(currentFrame == -1)
								AdvanceFrame();
							break;
						case SchedulerActions.BeginThenEnd:
							if(currentFrame == -1)
								AdvanceFrame();
							AdvanceTransition();
							break;
						case SchedulerActions.EndThenBegin:
							if (currentFrame == -1)
								AdvanceFrame();
							AdvanceTransition();
							break;
						case SchedulerActions.EndOfScene:
							state = SceneState.Stopped;
							break;
						case SchedulerActions.None:
							if (inTransition)
							{
								transitionTime += dt;
								// Integer duration is promoted to float, so 300 ms elapsed of 1200
								// gives 0.25. A duration of 0 gives infinity.
								TransitionPosition = transitionTime / transitionDuration;
								if (currentFrame + 1 < frameList.Count)
									frameList[currentFrame + 1].Update(dt);
							}
							break;
					}

					// This check happens after the scheduler action, so a frame can end in the
					// same step that a transition begins.
					if (frameTime >= frameDuration && AdvanceFrame())
					{
						state = SceneState.Stopped;
						return;
					}
					if (currentFrame >= 0)
						frameList[currentFrame].Update(dt);
					time += dt;
					frameTime += dt;
					nextFrameTime += dt;
					break;
				// Play returns early when the frame list is empty, so an empty looping scene stays
				// Stopped and calls Play on every update.
				case SceneState.Stopped:	// Loop the Scene if Loops is true...
					if (loop)
						Play(loop);
					break;
			}
			base.Update(gameTime);
		}

		public override void Draw(GameTime gameTime)
		{
			if (state != SceneState.Running)
				return;
			if (inTransition)
			{
				switch (currentTransition)
				{
					case TransitionType.Distortion:
						DrawTransition(ref distortionEffect);
						break;
					case TransitionType.Fade:
						DrawTransition(ref fadeEffect);
						break;
					case TransitionType.Wipe:
						DrawTransition(ref wipeEffect);
						break;
				}
			}
			else
			{
				device.Clear(ClearOptions.Target |
					ClearOptions.Stencil |
					ClearOptions.DepthBuffer,
					Color.Black, 1, 0);
				Rectangle sMask;

				// Falls back to frame 0 while currentFrame is -1.
				frameList[currentFrame >= 0? currentFrame:0].GetStencilMask(out sMask);
				
				if ((sStencilState & SceneStencilState.Current) == SceneStencilState.Current)
				{
					spriteBatch.Begin(SpriteSortMode.Immediate, blendStateOne, null, stencilStateOne, null);
					spriteBatch.Draw(blankTexture, sMask, Color.White);
					spriteBatch.End();
					// The frame is drawn with stencilStateTwo, which only passes where the mask
					// wrote 1.
					spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, stencilStateTwo, null);
				}
				else
					spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
				frameList[currentFrame >= 0? currentFrame:0].Draw(ref spriteBatch);
				spriteBatch.End();
			}
			base.Draw(gameTime);
		}

		/// <summary>
		/// Draws the incoming frame into transitionRT, draws the current frame to the screen, then
		/// draws the render target over it through the effect, with the control texture bound to
		/// sampler slot 1.
		/// </summary>
		private void DrawTransition(ref Effect transitionEffect)
		{
			// The next frame must be drawn first, because switching the render target back later
			// discards the contents of the back buffer.
			device.SetRenderTarget(transitionRT);
			device.Clear(ClearOptions.Target |
					ClearOptions.Stencil |
					ClearOptions.DepthBuffer,
					Color.Black, 1, 0);
			Rectangle sMask;
			if (currentFrame + 1 < frameList.Count)
			{
				if ((sStencilState & SceneStencilState.Next) == SceneStencilState.Next)
				{
					frameList[currentFrame + 1].GetStencilMask(out sMask);

					spriteBatch.Begin(SpriteSortMode.Immediate, blendStateOne, null, stencilStateOne, null);
					spriteBatch.Draw(blankTexture, sMask, Color.White);
					spriteBatch.End();
					spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, stencilStateTwo, null);
				}
				else
					spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
				frameList[currentFrame + 1].Draw(ref spriteBatch);
				spriteBatch.End();
			}
			// When rescaling is active, the scene draws into the game's high-quality target
			// instead of the back buffer.
			if(GameStateManagementGame.needsRescaling)
				device.SetRenderTarget(GameStateManagementGame.HighQualityRT);
			else
				device.SetRenderTarget(null);
			device.Clear(ClearOptions.Target |
					ClearOptions.Stencil |
					ClearOptions.DepthBuffer,
					Color.Black, 1, 0);
			if (currentFrame > -1)
			{
				if ((sStencilState & SceneStencilState.Current) == SceneStencilState.Current)
				{
					frameList[currentFrame].GetStencilMask(out sMask);

					spriteBatch.Begin(SpriteSortMode.Immediate, blendStateOne, null, stencilStateOne, null);
					spriteBatch.Draw(blankTexture, sMask, Color.White);
					spriteBatch.End();
					spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, stencilStateTwo, null);
				}
				else
					spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
				frameList[currentFrame].Draw(ref spriteBatch);
				spriteBatch.End();
			}
			// Inverted, so the shader receives 1 at the start of the transition and 0 at its end.
			transitionEffect.Parameters["TransitionPosition"].SetValue(1f - TransitionPosition);
			spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, null, null, null, transitionEffect);
			// Set after Begin in Immediate mode so the texture stays bound when the sprite is
			// drawn.
			device.Textures[1] = transitionControlTexture;
			spriteBatch.Draw(transitionRT, Vector2.Zero, Color.White);
			spriteBatch.End();
		}

		#endregion

		/// <summary>
		/// isRunning returns the boolean as to whether or not the Scene is currently playing. 
		/// </summary>
		/// <returns>
		/// Returns a boolean as to whehter or not the Scene is playing (true) or stopped (false).
		/// </returns>
		public bool isRunning()
		{
			return state == SceneState.Running;
		}

		/// <summary>
		/// GetState - retrieves the current state of the scene.
		/// </summary>
		/// <returns>
		/// Returns a SceneState object with the current state of the scene.
		/// </returns>
		public SceneState GetState()
		{
			return state;
		}
	}
}
