namespace TalriNix.SDK {
    using System;
    using UnityEngine;	
	using TalriNix.SDK.Components;
	using TalriNix.SDK.Utils;

	public class Core {
		
		public delegate void PostInitDelegate();

		private const int HC_RESULT_OK = 0;
		private const int HC_RESULT_EVENT_HANDLED = 1;
		private const int HC_RESULT_EXIT = 2;
		
		private static PostInitDelegate post_init_;
		private static bool initialized_ = false;
		private static bool touch_locked_ = false;
		private static RenderTexture render_texture_ = null;
		private static Material material_ = null;
		private static Texture2D empty_texture_ = null;
		
		public static void registerPostInitCallback(PostInitDelegate cb)
		{
			post_init_ = cb;
		}
		
        public static bool touch_locked()
		{
			return touch_locked_;
		}
		
		public static bool initialized()
		{
			return initialized_;
		}
		
		public static void terminate() {
			
			if (UnityEngine.Application.isEditor) {
                return;
            }
			
			int res = Natives.deinit();
			
			if (res != HC_RESULT_OK)  {
				throw new Exception("[Core::deinit] failed with " + res);
			}
		}

		public static void loadLibs()
		{
			#if UNITY_ANDROID
	
			if (UnityEngine.Application.isEditor)  {
				return;
			}
			
			AndroidJavaClass java_class = new AndroidJavaClass("com.rensafen.unity.LibraryLoader");

			java_class.CallStatic("load");
	        #endif
		}
			
		public static void initialize(int width, int height, 
			string locales, bool separate_files, int achievements_count, int rms_protocol, int x_key) 
		{
            if (UnityEngine.Application.isEditor) {
                return;
            }

			if (initialized_) {
				return;
			}

			ProfileManager.registerCallbacks();

			IntPtrExW ptr_locales = new IntPtrExW();
			ptr_locales.allocateString(locales);
            IntPtr locales_pointer = ptr_locales.ptr();
			
			// init SDK		
			int res = Natives.init(width, height, locales_pointer, 
				separate_files, achievements_count, rms_protocol, x_key);

			// release resourses
			ptr_locales.release();
			
			if (res != HC_RESULT_OK) {
                throw new Exception("[Core::init] failed with " + res);
            }

			// create render texture
			render_texture_ = new RenderTexture(1, 1, 0);
			render_texture_.anisoLevel = 0;
			render_texture_.filterMode = FilterMode.Point;
			render_texture_.format = RenderTextureFormat.ARGB1555;
			render_texture_.isCubemap = false;
			render_texture_.isPowerOfTwo = true;
			render_texture_.mipMapBias = 0.0f;
			render_texture_.useMipMap = false;
			render_texture_.wrapMode = TextureWrapMode.Clamp;
		
			if (!render_texture_.Create()) {
				throw new Exception("[Core::init] RenderTexture creation failed!!!!");
			}

			empty_texture_ = new Texture2D(1, 1);
			
			initialized_ = true;

			// init strings
			Strings.initialize();
			
			post_init_();
		}

		public static void update()
		{
			if (UnityEngine.Application.isEditor) {
                return;
            }
			
			if (!initialized_) {
				throw new Exception("[Core::update] SDK was not inited!!!");
			}
			
			int res = Natives.update((int)(Time.deltaTime*1000));

			if (res == HC_RESULT_EXIT) {
				// noting to do because ope's activity is old 
				// for application supporting android 2.x
			} else if (res != HC_RESULT_OK) {
				throw new Exception("[Core::update] failed with " + res);
			}
			
			updateInput();
		}
		
		public static void draw()
		{
            if (UnityEngine.Application.isEditor) {
                return;
            }
			
			if (!initialized_) {
				throw new Exception("[Core::draw] SDK was not inited!!!");
			}

			RenderTexture temp = RenderTexture.active;
			RenderTexture.active = render_texture_;
			Graphics.Blit(empty_texture_, render_texture_);
			RenderTexture.active = temp;
			
			int res = Natives.draw();
			
			if (res != HC_RESULT_OK) {
				throw new Exception("[Core::preDraw] failed with " + res);
			}			
		}
		
		private static void updateInput()
		{
			for (int i = 0; i < Input.touchCount; ++i) {

				Touch input = Input.GetTouch(i);	
				
				int res = -1;
				
				switch (input.phase) {
				case TouchPhase.Began: 
				{	
					res = Natives.pointerPressed(input.fingerId, 
						(int)input.position.x, (int)(Screen.height - input.position.y));
			
					if (res == HC_RESULT_OK) {
					} else if (res == HC_RESULT_EVENT_HANDLED)  {
						touch_locked_ = true;
					} else {
						throw new Exception("[RENSAFENCore::updateInput] failed with " + res);
					}
				}
					break;

				case TouchPhase.Ended: 
				case TouchPhase.Canceled: 
				{
					res = Natives.pointerReleased(input.fingerId, 
						(int)input.position.x, (int)(Screen.height - input.position.y));
				
					if (res == HC_RESULT_OK) {
					} else if (res == HC_RESULT_EVENT_HANDLED) {
						touch_locked_ = true;
					} else {
						throw new Exception("[RENSAFENCore::updateInput] failed with " + res);
					}
				}
					break;
					
				case TouchPhase.Moved:
				{
					res = Natives.pointerMoved(input.fingerId, 
						(int)input.position.x, (int)(Screen.height - input.position.y));

					if (res == HC_RESULT_OK) {
					} else if (res == HC_RESULT_EVENT_HANDLED) {
						touch_locked_ = true;
					} else {
						throw new Exception("[RENSAFENCore::updateInput] failed with " + res);
					}
				}
					break;
				}
			}
			
			touch_locked_ = Natives.isGUIFullscreen();
		}
		
		public static String getApplicationVersion()
		{
			IntPtr version = Natives.getAppVersion();		
				
			IntPtrExR version_intptr = new IntPtrExR(version);
			return version_intptr.readString();
		}
		
		public static bool isDemoVersion()
		{
			return Natives.isDemoVersion();
		}
		
		public static void showDemoDialog()
		{
			Natives.showDemoDialog();
		}
		
		public static bool isDefUp()
		{
			return Natives.isDefUp();
		}
		
	}
}
