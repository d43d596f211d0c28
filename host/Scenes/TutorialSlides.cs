/*
 * Builds the intro slides: a ScrollSnap view whose content box holds four slides sized through a
 * SliderLayout, and a PageControl with one dot per slide. Every page change of the view goes first
 * to the dots, then to the controller. The controller receives the page control, the view and the
 * three Next buttons. The Start button is only wired to its click method and is not handed over.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class SceneTable
    {
        /// <summary>
        /// Four intro slides in a snapping scroll view with page dots; Next buttons on the first
        /// three (hidden until the reveal), Start on the last.
        /// </summary>
        static void TutorialSlides()
        {
            var slides = Root<TutorialSlidesController>("Tutorial Slides Controller");
            var canvas = ScreenUi.Canvas();
            var view = ScreenUi.Add<ScrollSnap>(canvas, "Slides");
            var content = ScreenUi.Box(view, "Content");
            view.content = content;
            var layout = content.gameObject.AddComponent<SliderLayout>();
            var dots = ScreenUi.Add<PageControl>(canvas, "Page Control");

            // count sizes both the element array and the dot array, so slides and dots stay one to
            // one, with both numbered from 1.
            const int count = 4;
            var elements = new LayoutElement[count];
            var pages = new Image[count];
            var next = new List<Button>();
            for (int i = 0; i < count; i++)
            {
                var slide = ScreenUi.Box(content, "Slide " + (i + 1));
                elements[i] = slide.gameObject.AddComponent<LayoutElement>();
                pages[i] = Child<Image>(dots, "Dot " + (i + 1));
                // Slides 1 to 3 (i from 0 to 2) get a Next button, collected in order; slide 4
                // gets Start instead.
                if (i < count - 1)
                {
                    next.Add(ScreenUi.Button(slide, "Next " + (i + 1), slides.OnNextButtonPressed));
                }
                else
                {
                    ScreenUi.Button(slide, "Start", slides.OnStartButtonPressed);
                }
            }
            // The layout gets the same view as the controller, plus the per-slide LayoutElements
            // in slide order.
            Set(layout, "scrollSnap", view);
            Set(layout, "elements", elements);
            Set(dots, "pages", pages);
            Set(dots, "deselectedColor", Color.gray);
            Set(dots, "selectedColor", Color.white);
            view.onPageChange.AddListener(dots.SetActivePage);
            view.onPageChange.AddListener(slides.OnScrollViewMovedToIndex);

            Set(slides, "pageControl", dots);
            Set(slides, "scrollSnap", view);
            Set(slides, "nextButtons", next.ToArray());
        }
    }
}
