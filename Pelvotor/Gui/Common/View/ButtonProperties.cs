/*
 * Attached properties BorderType and NoBorders restyle the first Border found in a button's visual
 * tree. When either property changes, the change handler applies the style at once if the button
 * is loaded, visible and has a width. Otherwise it hooks Loaded and LayoutUpdated, and each of
 * those handlers retries ProcessElement, which unhooks both only after a Border has been found and
 * styled. NoBorders saves the button's BorderBrush in a private attached property and makes the
 * Border transparent. It then watches IsPressed, IsMouseOver and IsChecked so the saved brush
 * comes back while the button is hovered, pressed or checked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;

namespace Autodesk.Pelvotor.Gui.Common.View
{
	public static class ButtonProperties
	{
		public static DependencyProperty BorderTypeProperty =
			DependencyProperty.RegisterAttached(
				"BorderType",
				typeof(BorderType),
				typeof(ButtonProperties),
				new FrameworkPropertyMetadata(BorderType.Unset, BorderTypeChanged)
				);

		public static BorderType GetBorderType(ButtonBase target)
		{
			return (BorderType)target.GetValue(BorderTypeProperty);
		}

		public static void SetBorderType(ButtonBase target, BorderType value)
		{
			target.SetValue(BorderTypeProperty, value);
		}

		public static DependencyProperty NoBordersProperty =
			DependencyProperty.RegisterAttached(
				"NoBorders",
				typeof(bool),
				typeof(ButtonProperties),
				new FrameworkPropertyMetadata(false, NoBordersChanged)
				);

		public static bool GetNoBorders(ButtonBase target)
		{
			return (bool)target.GetValue(NoBordersProperty);
		}

		public static void SetNoBorders(ButtonBase target, bool value)
		{
			target.SetValue(NoBordersProperty, value);
		}

		/// <summary>
		/// Holds the button's own BorderBrush while NoBorders blanks the template Border, so
		/// UpdateBorder can put it back.
		/// </summary>
		private static DependencyProperty OriginalBorderProperty =
			DependencyProperty.RegisterAttached(
				"OriginalBorder",
				typeof(Brush),
				typeof(ButtonProperties)
				);

		private static void BorderTypeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			ButtonBase button = sender as ButtonBase;
			if (button == null)
				return;

			// Styling needs the realized template, so it runs now only for a loaded, visible,
			// measured button; otherwise it waits for Loaded or the next layout pass.
			if (button.IsVisible && (button.IsLoaded && button.ActualWidth > 0))
				ProcessElement(button, null, null);
			else
			{
				// Both handlers start as null and are assigned afterwards, so each lambda captures
				// the other and ProcessElement can remove both once styling has succeeded.
				RoutedEventHandler loaded_handler = null;
				EventHandler layout_handler = null;

				layout_handler = (_s, _e) =>
				{
					ProcessElement(button, layout_handler, loaded_handler);
				};

				loaded_handler = (_s, _e) =>
				{
					ProcessElement(button, layout_handler, loaded_handler);
				};

				button.LayoutUpdated += layout_handler;
				button.Loaded += loaded_handler;
			}
		}

		private static void NoBordersChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			ButtonBase button = sender as ButtonBase;
			if (button == null)
				return;

			// Same deferral as BorderTypeChanged; ProcessElement applies both properties, so a
			// change to either one restyles the button fully.
			if (button.IsVisible && (button.IsLoaded && button.ActualWidth > 0))
				ProcessElement(button, null, null);
			else
			{
				RoutedEventHandler loaded_handler = null;
				EventHandler layout_handler = null;

				layout_handler = (_s, _e) =>
				{
					ProcessElement(button, layout_handler, loaded_handler);
				};

				loaded_handler = (_s, _e) =>
				{
					ProcessElement(button, layout_handler, loaded_handler);
				};

				button.LayoutUpdated += layout_handler;
				button.Loaded += loaded_handler;
			}
		}

		private static void ProcessElement(ButtonBase button, EventHandler layout_handler, RoutedEventHandler loaded_handler)
		{
			// LayoutUpdated fires on every layout pass, including passes before the button is
			// loaded or visible, so the readiness check is repeated here; if no Border is found,
			// the handlers stay attached and the next event retries.
			if (button.IsLoaded && button.IsVisible && button.ActualWidth > 0)
			{
				Border b = FindBordered(button, 1);
				if (b != null)
				{
					ApplyBorderType(b, GetBorderType(button));
					// NoBorders is inverted here, so NoBorders=true reaches ApplyNoBorder as
					// wantBorder=false.
					ApplyNoBorder(button, b, !GetNoBorders(button));

					if (layout_handler != null)
						button.LayoutUpdated -= layout_handler;

					if (loaded_handler != null)
						button.Loaded -= loaded_handler;
				}
			}
		}

		/// <summary>
		/// Depth-first search for the first Border among the visual children, recursing while depth
		/// is below 3. Because depth is incremented in place, later siblings get less room.
		/// Starting from depth 1, the first non-Border child is searched at depth 2, the second at
		/// depth 3 (its direct children only), and any further siblings are not descended into.
		/// </summary>
		private static Border FindBordered(DependencyObject ele, int depth)
		{
			int n_chilren = VisualTreeHelper.GetChildrenCount(ele);
			if (n_chilren > 0)
			{
				for (int i = 0; i < n_chilren; i++)
				{
					DependencyObject child = VisualTreeHelper.GetChild(ele, i);
					Border b = child as Border;
					if (b != null)
					{
						return b;
					}
					else
					{
						if (depth < 3)
						{
							b = FindBordered(child, ++depth);
							if (b != null)
								return b;
						}
					}
				}
			}

			return null;
		}

		private static void ApplyBorderType(Border b, BorderType bt)
		{
			// Left and Middle take a -1 right margin so neighbouring buttons overlap by one pixel
			// and share a single border line; Unset leaves the template untouched.
			double radius = 2.5;

			switch (bt)
			{
				case BorderType.Unset:
					break;

				case BorderType.None:
					b.CornerRadius = new CornerRadius(radius);
					break;

				case BorderType.Left:
					b.CornerRadius = new CornerRadius(radius, 0, 0, radius);
					b.Margin = new Thickness(0, 0, -1, 0);
					break;

				case BorderType.Middle:
					b.CornerRadius = new CornerRadius(0);
					b.Margin = new Thickness(0, 0, -1, 0);
					break;

				case BorderType.Right:
					b.CornerRadius = new CornerRadius(0, radius, radius, 0);
					break;
			}
		}

		private static void ApplyNoBorder(ButtonBase button, Border b, bool wantBorder)
		{
			if (!wantBorder)
			{
				// The brush saved is the button's BorderBrush, not the Border's own brush.
				button.SetValue(OriginalBorderProperty, button.BorderBrush);
				b.BorderBrush = Brushes.Transparent;

				DependencyPropertyDescriptor isPressed = DependencyPropertyDescriptor.FromProperty(ButtonBase.IsPressedProperty, typeof(ButtonBase));
				// From here on, UpdateBorder recomputes the brush whenever the pressed, hover or
				// (for toggle buttons) checked state changes.
				isPressed.AddValueChanged(button, (EventHandler)((s, e) => { UpdateBorder(button); }));

				DependencyPropertyDescriptor mouseOverTracker = DependencyPropertyDescriptor.FromProperty(ButtonBase.IsMouseOverProperty, typeof(ButtonBase));
				mouseOverTracker.AddValueChanged(button, (EventHandler)((s, e) => { UpdateBorder(button); }));

				ToggleButton tb = button as ToggleButton;
				if (tb != null)
				{
					DependencyPropertyDescriptor isChecked = DependencyPropertyDescriptor.FromProperty(ToggleButton.IsCheckedProperty, typeof(ToggleButton));
					isChecked.AddValueChanged(button, (EventHandler)((s, e) => { UpdateBorder(button); }));
				}
			}
		}

		private static void UpdateBorder(ButtonBase button)
		{
			Border b = FindBordered(button, 1);
			// The border shows while the button is hovered or pressed, and on a toggle button also
			// while it is checked; an indeterminate (null) IsChecked counts as unchecked.
			bool want_border = (button.IsMouseOver || button.IsPressed);
			if (!want_border)
			{
				ToggleButton tb = button as ToggleButton;
				if (tb != null)
					want_border = tb.IsChecked.GetValueOrDefault();
			}

			if (b != null)
			{
				if (want_border)
					b.BorderBrush = button.GetValue(OriginalBorderProperty) as Brush;
				else
					b.BorderBrush = Brushes.Transparent;
			}
		}
	}
}
