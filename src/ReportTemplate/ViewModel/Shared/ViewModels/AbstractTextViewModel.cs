/*
 * Lets a view edit a text element's font, colours, wrapping and line settings. Each setter writes
 * straight through to Element, but only when the value really changes; only then does it set
 * IsChanged and raise the change notification for that property. Doubles count as changed only
 * when they differ by more than Tolerance, colours when Equals fails, and the rest when != holds.
 * Bold, italic and underline have no storage of their own. They are read and written as membership
 * of Element.FontStyles through SetFontStyle.
 */
using System;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.ReportTemplate.ViewModel.Shared.Interfaces;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels
{
    /// <summary>
    /// Font, colour and line settings of a text element. Bold, italic and underline stand for
    /// their entries in the element's font styles.
    /// </summary>
    public abstract class AbstractTextViewModel<T> : InlineElementViewModel<T>, ITextViewModel where T : class, ITextElement
    {
        /// <summary>
        /// This is the smallest difference in FontSize or LineWidth counted as a change. Setting
        /// 12.00005 over 12 differs by 0.00005, so it is ignored: nothing is stored, IsChanged is
        /// untouched and no notification is raised. Setting 12.001 is stored.
        /// </summary>
        private const double Tolerance = 0.0001;

        public string FontName
        {
            get { return Element.FontName; }
            set
            {
                if (Element.FontName != value)
                {
                    IsChanged = true;
                    Element.FontName = value;
                    OnPropertyChanged(() => FontName);
                }
            }
        }

        public double FontSize
        {
            get { return Element.FontSize; }
            set
            {
                if (Math.Abs(Element.FontSize - value) > Tolerance)
                {
                    IsChanged = true;
                    Element.FontSize = value;
                    OnPropertyChanged(() => FontSize);
                }
            }
        }

        public bool IsBold
        {
            // True when the style is in the element's FontStyles. Each of the three style
            // properties asks only about its own entry, so other entries in the collection are
            // left as they are.
            get { return Element.FontStyles.Contains(RTFontStyle.Bold); }
            set
            {
                // The notification is raised only when SetFontStyle reports a change. SetFontStyle
                // has already set IsChanged, so this setter does not set it.
                if (SetFontStyle(RTFontStyle.Bold, value))
                {
                    OnPropertyChanged(() => IsBold);
                }
            }
        }

        public bool IsItalic
        {
            get { return Element.FontStyles.Contains(RTFontStyle.Italic); }
            set
            {
                if (SetFontStyle(RTFontStyle.Italic, value))
                {
                    OnPropertyChanged(() => IsItalic);
                }
            }
        }

        public bool IsUnderline
        {
            get { return Element.FontStyles.Contains(RTFontStyle.Underline); }
            set
            {
                if (SetFontStyle(RTFontStyle.Underline, value))
                {
                    OnPropertyChanged(() => IsUnderline);
                }
            }
        }

        public RTColor FontColor
        {
            get { return Element.FontColor; }
            set
            {
                if (!Element.FontColor.Equals(value))
                {
                    IsChanged = true;
                    Element.FontColor = value;
                    OnPropertyChanged(() => FontColor);
                }
            }
        }

        public RTColor Background
        {
            get { return Element.Background; }
            set
            {
                if (!Element.Background.Equals(value))
                {
                    IsChanged = true;
                    Element.Background = value;
                    OnPropertyChanged(() => Background);
                }
            }
        }

        public bool TextWrap
        {
            get { return Element.TextWrap; }
            set
            {
                if (Element.TextWrap != value)
                {
                    IsChanged = true;
                    Element.TextWrap = value;
                    OnPropertyChanged(() => TextWrap);
                }
            }
        }

        public int LineLength
        {
            get { return Element.LineLength; }
            set
            {
                if (Element.LineLength != value)
                {
                    IsChanged = true;
                    Element.LineLength = value;
                    OnPropertyChanged(() => LineLength);
                }
            }
        }

        public double LineWidth
        {
            get { return Element.LineWidth; }
            set
            {
                if (Math.Abs(Element.LineWidth - value) > Tolerance)
                {
                    IsChanged = true;
                    Element.LineWidth = value;
                    OnPropertyChanged(() => LineWidth);
                }
            }
        }

        protected AbstractTextViewModel(T element)
            : base(element)
        {
        }

        /// <summary>
        /// Adds or removes the style; false when the element already was as asked.
        /// </summary>
        private bool SetFontStyle(RTFontStyle fontStyle, bool isSet)
        {
            // Setting IsBold to true on an element whose FontStyles already holds Bold returns
            // false here. IsChanged then stays as it was, and the collection is touched only when
            // membership really changes.
            if (Element.FontStyles.Contains(fontStyle) == isSet)
            {
                return false;
            }
            IsChanged = true;
            if (isSet)
            {
                Element.FontStyles.Add(fontStyle);
            }
            else
            {
                Element.FontStyles.Remove(fontStyle);
            }
            return true;
        }
    }
}
