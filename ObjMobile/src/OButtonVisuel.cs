/*
 * Owner-drawn button that paints its face, caption, optional second line and optional icon, and
 * looks pressed while the mouse is held down. MouseDown and MouseUp set bSelected and invalidate;
 * OnPaint then uses that flag to choose the up or down bitmaps, the text colour and a one-pixel
 * icon shift. In white style the plain background is painted and the bitmaps are skipped.
 * Otherwise three bitmaps build the face and the background pass is left out.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

namespace ObjMobile
{
	/// <summary>
	/// OButtonVisuel
	/// </summary>
	public class OButtonVisuel : System.Windows.Forms.Control
	{
		/// <summary>
		/// Icone
		/// </summary>
		public System.Drawing.Bitmap Icone
		{
			get { return _icon; }
			set { _icon = value; }
		}

		/// <summary>
		/// Enabled
		/// </summary>
		public bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;
				// Repaints so the caption switches to or from the gray disabled colour.
				this.Invalidate();
			}
		}

		/// <summary>
		/// Style de bouton avec fond blanc
		/// </summary>
		public bool bWhiteStyle 
		{
			get
			{
				return whiteStyle ;
			}
			set
			{
				whiteStyle = value ;
				if ( !whiteStyle )
				{
					// Leaving white style forces a height of 21 pixels; turning it on keeps the
					// current height.
					Height	=	21;
				}
			}
		}

		/// <summary>interne
		/// </summary>
		private System.Drawing.Bitmap _icon		= null;
		private bool bSelected					= false;
		private bool whiteStyle					= false;	// flag permettant d'indiquer un style de bouton avec fond blanc

		/// <summary>
		/// Texte secondaire affiché sous le texte
		/// </summary>
		public string InfoText
		{
			get { return _InfoText ; }
			set 
			{
				_InfoText	=	value ;
				Invalidate() ;
			}
		}

		/// <summary>
		/// Up-state bitmaps in the order OnPaint uses them: the first is stretched over the whole
		/// control, the second goes at the left edge and the third at the right edge.
		/// </summary>
		private Bitmap[] _butUp			=	{
												new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObjMobile.Ressources.nbbutton.png")),
												new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObjMobile.Ressources.nlbutton.png")),
												new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObjMobile.Ressources.nrbutton.png"))
											};
		private Bitmap[] _butDown		=	{
												new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObjMobile.Ressources.nbbuttondown.png")),
												new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObjMobile.Ressources.nlbuttondown.png")),
												new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObjMobile.Ressources.nrbuttondown.png"))
											};
		private string	_InfoText = "";
			

		/// <summary>
		/// Constructor
		/// </summary>
		public OButtonVisuel()
		{
			Font		=	new Font("Arial", 9, FontStyle.Regular) ;
			MouseDown	+=	new MouseEventHandler(OButtonVisuel_MouseDown);
			MouseUp		+=	new MouseEventHandler(OButtonVisuel_MouseUp);
			BackColor	=	System.Drawing.Color.White ;
		}
		
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Without white style the first bitmap covers the whole client area, so the background
			// pass is skipped.
			if ( whiteStyle )
				base.OnPaintBackground(e);
		}
		
		/// <summary>
		/// Obtention d'un icone si disponible, null sinon
		/// </summary>
		/// <param name="str">Nom de la ressource</param>
		/// <returns>L'icone, ou null</returns>
		static public Bitmap LoadIconIfExist(string str)
		{
			try
			{
				// The resource is looked up in the assembly that called this method. Any failure
				// returns null, and OnPaint then draws text only.
				return new Bitmap(System.Reflection.Assembly.GetCallingAssembly().GetManifestResourceStream(str));
			}
			catch
			{
				return null ;
			}
		}

		/// <summary>
		/// OnPaint
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// An exception anywhere in drawing ends painting silently, leaving whatever was drawn
			// so far.
			try
			{
				Bitmap[] bmlist = _butUp;
				if (bSelected)
				{
					bmlist = _butDown;
				}
				if (!whiteStyle)
				{
					e.Graphics.DrawImage(bmlist[0], this.ClientRectangle, new Rectangle(0, 0, _butUp[0].Width, _butUp[0].Height), GraphicsUnit.Pixel);
					e.Graphics.DrawImage(bmlist[1], new Rectangle(0, 0, _butUp[1].Width, Height), new Rectangle(0, 0, _butUp[1].Width, _butUp[1].Height), GraphicsUnit.Pixel);
					e.Graphics.DrawImage(bmlist[2], new Rectangle(Width - _butUp[2].Width + 1, 0, _butUp[2].Width, Height), new Rectangle(0, 0, _butUp[2].Width+1, _butUp[2].Height), GraphicsUnit.Pixel);
				}

				Font fnt = Font ;
				Font    fnt2    =   null ;
				// obtention de la taille du texte
				float posTextX = 0, posTextY = 0;
				SizeF size = e.Graphics.MeasureString(Text, fnt);
				// calcul de la position
				// centrage en largeur, sur la hauteur
				posTextX = ((Width - size.Width) / 2);
				posTextY = ((Height - size.Height) /2);
				float	posX2	=	0 ;
				float	posY2	=	0 ;
				if ( _InfoText != "" )
				{
					fnt2	=	new Font(fnt.Name, fnt.Size*8/10, FontStyle.Regular);
					SizeF	size2	=	e.Graphics.MeasureString(_InfoText, fnt2);
					// With a second line, the two lines are centred together as one block, and the
					// info line starts right under the caption.
					posTextY	=	(Height - size.Height - size2.Height)/2 ;
					posX2		=	(Width - size2.Width) / 2 ;
					posY2		=	posTextY + size.Height ;
				}

				// affichage de l'icone s'il existe
				if (_icon != null)
				{
					Bitmap bmpIcone = _icon;
					float ratio = (float)bmpIcone.Width / bmpIcone.Height;
					// The icon is scaled to 80% of the height with its aspect kept. At height 26
					// it is 20 high and drawn at 3,3, and the caption of a square icon then starts
					// at x 28.
					int newHeight = (int) (Height * 0.8);
					int newWidth = (int) (ratio * newHeight);
					int CoordBmpY = (Height - newHeight) / 2;
					if (bSelected)
						CoordBmpY++;
					e.Graphics.DrawImage(bmpIcone, new Rectangle(CoordBmpY, CoordBmpY, newWidth, newHeight), new Rectangle(0, 0, bmpIcone.Width, bmpIcone.Height), GraphicsUnit.Pixel);
					posTextX = newWidth + 8;
					posX2		=	posTextX ;
				}
				Brush brush ;
				// Disabled text is gray whatever the state; pressed text is black; otherwise
				// ForeColor is used.
				if (Enabled)
				{
					if (bSelected)
					{
						brush = new SolidBrush(System.Drawing.Color.Black);
					}
					else
					{
						brush = new SolidBrush(ForeColor);
					}
				}
				else
				{
					brush = new SolidBrush(System.Drawing.SystemColors.GrayText);
				}

				// affichage du texte
				e.Graphics.DrawString(Text, fnt, brush, posTextX, posTextY);
				if ( _InfoText != "" )
				{
					e.Graphics.DrawString(_InfoText, fnt2, brush, posX2, posY2) ;
					fnt2.Dispose() ;
				}
				brush.Dispose() ;
			}
			catch
			{
			}
		}

		/// <summary>
		/// OButtonVisuel_MouseUp
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OButtonVisuel_MouseUp(object sender, MouseEventArgs e)
		{
			bSelected=false;
			Invalidate();
		}

		/// <summary>
		/// OButtonVisuel_MouseDown
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OButtonVisuel_MouseDown(object sender, MouseEventArgs e)
		{
			bSelected=true;
			Invalidate();
		}
	}
}
