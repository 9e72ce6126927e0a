/*
 * Concrete shader effects, each passing its own .ps path to EffectBase. OverlayRedEffect takes one
 * colour and TwoToneColorEffect takes two. These are stored in dependency properties tied to
 * shader constant registers 0 and 1. The other effects take no parameters.
 */
using System.Windows;
using System.Windows.Media;

namespace TELRIVIA.MLV5.Effects
{
	public class OverlayRedEffect : EffectBase
	{
		public OverlayRedEffect( Color oOnColor)
		  : base( "Effects/ps/OverlayRed.ps" )
		{
			 OnColor = oOnColor;
			 
			 // A WPF property-changed callback runs only when the value actually changes, so a
			 // colour equal to the default would never reach the shader. This call sends it
			 // explicitly.
			 this.UpdateShaderValue(OnColorProperty);
		}

		public Color OnColor
		{
			get { return (Color)GetValue(OnColorProperty); }
			set { SetValue(OnColorProperty, value); }
		}

		/// <summary>
		/// PixelShaderConstantCallback(0) copies every change of this colour into shader constant
		/// register 0.
		/// </summary>
		public static readonly DependencyProperty OnColorProperty =
			DependencyProperty.Register("OnColor", typeof(Color), typeof(OverlayRedEffect),
				new UIPropertyMetadata(Color.FromArgb(255, 255, 165, 000),
				PixelShaderConstantCallback(0)));
	}


	#region planeRed
	public class RedEffect : EffectBase
	{
		public RedEffect()
			: base( "Effects/ps/Red.ps" )
		{
		}
	}

	public class TwoToneColorEffect : EffectBase
	{
		public static readonly DependencyProperty OnColorProperty = DependencyProperty.Register( "OnColor", typeof( Color ), typeof( TwoToneColorEffect ),
			new UIPropertyMetadata( Color.FromArgb( 255, 0x00, 0x00, 0x00 ),
			PixelShaderConstantCallback( 0 ) ) );

		/// <summary>
		/// Bound to register 1. Its default has alpha 0, so it is fully transparent.
		/// </summary>
		public static readonly DependencyProperty OffColorProperty = DependencyProperty.Register( "OffColor", typeof( Color ), typeof( TwoToneColorEffect ),
			new UIPropertyMetadata( Color.FromArgb( 0, 0xff, 0xff, 0xff ),
			PixelShaderConstantCallback( 1 ) ) );

		public TwoToneColorEffect(Color oOnColor, Color oOffColor)
			: base( "Effects/ps/TwoToneColor.ps" )
		{
			OnColor = oOnColor;
			OffColor = oOffColor;
			
			// Both colours are sent explicitly for the same reason as in OverlayRedEffect, in case
			// they equal the defaults.
			this.UpdateShaderValue(OnColorProperty);
			this.UpdateShaderValue(OffColorProperty);
		}

		public Color OnColor
		{
			get { return (Color)GetValue(OnColorProperty); }
			set { SetValue(OnColorProperty, value); }
		}

		public Color OffColor
		{
			get { return (Color)GetValue(OffColorProperty); }
			set { SetValue(OffColorProperty, value); }
		}
	}

	public class InvertBlackWhiteEffect : EffectBase
	{
		public InvertBlackWhiteEffect()
			: base( "Effects/ps/InvertBlackWhite.ps" )
		{
		}
	}

	public class InvertWithoutRedEffect : EffectBase
	{
		public InvertWithoutRedEffect()
			: base( "Effects/ps/InvertWithoutRed.ps" )
		{
		}
	}

	public class SimpleBlackEffect : EffectBase
	{
		public SimpleBlackEffect()
			: base( "Effects/ps/SimpleBlack.ps" )
		{
		}
	}

	public class SimpleBlackWhiteEffect : EffectBase
	{
		public SimpleBlackWhiteEffect()
			: base( "Effects/ps/SimpleBlackWhite.ps" )
		{
		}
	}

	public class GrayscaleEffect : EffectBase
	{
		public GrayscaleEffect()
			: base( "Effects/ps/Grayscale.ps" )
		{
		}
	}

	#endregion
}
