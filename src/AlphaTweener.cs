/*
 * Fades Unity sprites, UI texts and a two-colour gradient in fixed alpha steps through one lazily
 * created shared instance. Each tween call moves alpha by 0.05, so callers invoke the tweens
 * repeatedly and poll IsHide, which any tween sets true once its target is reached. Sprite and
 * text methods reset RGB to white, while the gradient tween keeps each colour's RGB. Only
 * SetSpriteRenderAlphaToZero clears IsHide and IsInitializeAlpha again.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlphaTweener
{
	/// <summary>
	/// Set by the constructor and by Instance on first access, so every caller shares the same
	/// three flags.
	/// </summary>
	private static AlphaTweener instance = null;

	bool isHide = false;
	bool isInitializeAlpha = false;
	bool isStartGradientTween = false;

	private AlphaTweener()
	{
		instance = this;
	}

	public static AlphaTweener Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new AlphaTweener();
			}

			return instance;
		}
	}

	public bool IsHide
	{
		set { isHide = value; }
		get { return isHide; }
	}

	public bool IsInitializeAlpha
	{
		set { isInitializeAlpha = value; }
		get { return isInitializeAlpha; }
	}

	public bool IsStartGradientTween
	{
		set { isStartGradientTween = value; }
		get { return isStartGradientTween; }
	}

	public void SetSpriteRenderAlphaToZero(SpriteRenderer sr)
	{
		sr.color = new Color(1f, 1f, 1f, 0f);
		isInitializeAlpha = false;
		this.isHide = false;
	}

	public void SetSpriteRendererAlphaToOne(SpriteRenderer sr)
	{
		sr.color = new Color(1f, 1f, 1f, 1f);
	}

	/// <summary>
	/// Alpha is not clamped. Starting from 0 it reaches about 1 after roughly twenty calls, and
	/// later calls keep raising it while IsHide stays true.
	/// </summary>
	public void TweenSpriteRendererAlpha(SpriteRenderer sr)
	{
		float alphaTo = 0.05f;
		float spriteAlpha = sr.color.a;
		spriteAlpha += alphaTo;
		sr.color = new Color(1f, 1f,1f, spriteAlpha);

		if(spriteAlpha >= 1f)
		{
			this.isHide = true;
		}
	}

	public void SetTextAlphaToZero(Text textUI)
	{
		textUI.color = new Color(1f, 1f, 1f, 0);

	}

	public void SetTextAlphaToOne(Text textUI)
	{
		textUI.color = new Color(1f, 1f, 1f, 1f);
	}

	/// <summary>
	/// This tween and TweenTextAlphaToOne set the same IsHide flag, so a caller cannot tell from
	/// the flag which direction finished.
	/// </summary>
	public void TweenTextAlphaToZero(Text textUI)
	{
		float alphaTo = 0.05f;
		float textAlpha = textUI.color.a;
		textAlpha -= alphaTo;
		textUI.color = new Color( 1f, 1f, 1f, textAlpha);

		if (textAlpha <= 0f)
		{
			this.isHide = true;
		}

	}

	public void TweenTextAlphaToOne( Text textUI )
	{
		float alphaTo = 0.05f;
		float textAlpha = textUI.color.a;
		textAlpha += alphaTo;
		textUI.color = new Color( 1f, 1f, 1f, textAlpha);

		if ( textAlpha >= 1f )
		{
			this.isHide = true;
		}
	}

	public void TweenGradientAlphaToZero(Gradient gradient)
	{
		float alphaTo = 0.05f;
		Color topColor = gradient.TopColor;
		Color bottomColor = gradient.BottomColor;
		float topColorAlpha = topColor.a;
		float bottomColorAlpha = bottomColor.a;
		topColorAlpha -= alphaTo;
		bottomColorAlpha -= alphaTo; 

		gradient.TopColor = new Color(topColor.r, topColor.g, topColor.b, topColorAlpha);
		gradient.BottomColor = new Color(bottomColor.r, bottomColor.g, bottomColor.b, bottomColorAlpha);
		
		// Only the top colour's alpha decides completion. The bottom alpha is stepped alongside it
		// but never checked, and IsStartGradientTween is cleared here.
		if (topColorAlpha <= 0f)
		{
			this.isHide = true;
			this.isStartGradientTween = false;
		}

	}
}
