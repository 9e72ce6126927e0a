/*
 * Base class for WPF pixel-shader effects. The constructor builds a URI from "Common/" plus the
 * given path through LibResource.GetUri and sets it as the PixelShader. It exposes the sampled
 * brush as Input on sampler register 0. Subclasses pass only the shader path and add their own
 * constants.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace TELRIVIA.MLV5.Effects
{
	public class EffectBase : ShaderEffect
	{
		public static readonly DependencyProperty InputProperty =
			ShaderEffect.RegisterPixelShaderSamplerProperty("Input", typeof(EffectBase), 0);

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="sPsFileName">PSファイル名(Path:ディレクトリは無し、ファイル名のみ。)</param>
		public EffectBase(string sPsFileName)
		{
			try
			{
				PixelShader oPixelShader = new PixelShader();
				Uri oUri;

				//オブジェクトに張りつけれられたリソースのPixelShaderプログラム(ps)を指定します.
				// パック URI 書式
				// pack://siteoforigin:,,,/{相対パス}
				// pack://application:,,,/{アプリケーション名};{バージョン情報};{公開鍵};component/{相対パス}
				// pack://http:,,,,{ホスト}{相対パス}
				// pack://file:,,,,/{絶対パス}
				// pack://applicationcache:,,,/{キャッシュパス}

				sPsFileName = "Common/" + sPsFileName;
				oUri = LibResource.GetUri( sPsFileName );

				oPixelShader.UriSource = oUri;

				this.PixelShader = oPixelShader;

				// Sends the current Input value to the shader now that a PixelShader is set.
				this.UpdateShaderValue(InputProperty);
			}
			catch (Exception e)
			{
				e.ToString();
			}
		}


		public Brush Input
		{
			get { return ( Brush )this.GetValue( InputProperty ); }
			set { this.SetValue( InputProperty, value ); }
		}
	}
}
