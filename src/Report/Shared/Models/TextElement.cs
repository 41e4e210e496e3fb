/*
 * Base for text-bearing inline elements, holding font, colour, background and line sizing settings
 * with constructor defaults. Its clone helper copies all of them onto another text element after
 * the shared element fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.miviVel.Report.Shared.Interfaces;

namespace Alsaren.miviVel.Report.Shared.Models
{
    public abstract class TextElement : InlineElement, ITextElement
    {
        private RTColor _fontColor;
        public string FontName { get; set; }
        public double FontSize { get; set; }
        public List<RTFontStyle> FontStyles { get; set; }

        public RTColor FontColor
        {
            get { return _fontColor; }
            set
            {
                // The event fires only on a real change, and the constructor writes _fontColor
                // directly, so no event is raised during construction.
                if (!_fontColor.Equals(value))
                {
                    _fontColor = value;
                    OnFontColorChanged?.Invoke(_fontColor, EventArgs.Empty);
                }
            }
        }

        public RTColor Background { get; set; }
        public int LineLength { get; set; }

        /// <summary>
        /// Starts at 0, which lets ElementJsonConverter derive it from LineLength after reading.
        /// </summary>
        public double LineWidth { get; set; }

        public bool TextWrap { get; set; }

        protected TextElement(IElement parent) : base(parent)
        {
            LineLength = 5;
            FontSize = 10.5;
            FontName = "宋体";
            FontStyles = new List<RTFontStyle>();
            _fontColor = RTColor.Black;
            Background = RTColor.White;
            VerticalAlignment = VerticalLayout.Center;
        }
        public event EventHandler OnFontColorChanged;

        protected void InitializeCloneTextElement(ITextElement element)
        {
            InitializeCloneElement(element);
            element.FontName = FontName;
            element.FontSize = FontSize;
            // FontStyles is copied into a new list so the clone's styles change independently, and
            // FontColor goes through its setter, which may raise the clone's event.
            element.FontStyles = FontStyles.ToList();
            element.FontColor = FontColor;
            element.Background = Background;
            element.LineLength = LineLength;
            element.LineWidth = LineWidth;
            element.TextWrap = TextWrap;
        }
    }
}
