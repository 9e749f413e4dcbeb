/*
 * Renders a page that shows each MudBlazor text style once, with sample text. It builds the render
 * tree by hand, looping over a static table of style and text pairs and emitting one MudText
 * component per entry.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Stealth.app.Pages
{
    [Route("/typo")]   // url address for page
    public class TypographyPage : ComponentBase
    {
        private const string LoremShort = "Lorem ipsum dolor sit amet, consectetur adipisicing elit. Quos blanditiis tenetur";
        private const string LoremLong = "Lorem ipsum dolor sit amet, consectetur adipisicing elit. Quos blanditiis tenetur unde suscipit, quam beatae rerum inventore consectetur, neque doloribus, cupiditate numquam dignissimos laborum fugiat deleniti? Eum quasi quidem quibusdam.";

        /// <summary>
        /// Entries render in array order, one MudText per entry.
        /// </summary>
        private static readonly (Typo Style, string Text)[] Samples = new (Typo, string)[]
        {
            (Typo.h1, "h1. Heading"),
            (Typo.h2, "h2. Heading"),
            (Typo.h3, "h3. Heading"),
            (Typo.h4, "h4. Heading"),
            (Typo.h5, "h5. Heading"),
            (Typo.h6, "h6. Heading"),
            (Typo.subtitle1, "subtitle1. " + LoremShort),
            (Typo.subtitle2, "subtitle2. " + LoremShort),
            (Typo.body1, "body1. " + LoremLong),
            (Typo.body2, "body2. " + LoremLong),
            (Typo.button, "BUTTON TEXT"),
            (Typo.caption, "caption text"),
            (Typo.overline, "OVERLINE TEXT"),
        };

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3>TypographyPage</h3>\r\n");
            for (var i = 0; i < Samples.Length; i++)
            {
                // The separator goes between entries, not before the first, so the 13 entries get
                // 12 separators.
                if (i > 0)
                {
                    builder.AddMarkupContent(1, "\r\n");
                }

                // Copying into a local matters because the lambda below runs later, at render;
                // capturing Samples[i] would read the shared loop variable, which by then equals
                // Samples.Length.
                var text = Samples[i].Text;
                // Sequence numbers stay fixed inside the loop because they identify the code
                // location, not the iteration.
                builder.OpenComponent<MudText>(2);
                builder.AddAttribute(3, "Typo", Samples[i].Style);
                builder.AddAttribute(4, "ChildContent", (RenderFragment)(content => content.AddContent(5, text)));
                builder.CloseComponent();
            }
        }
    }
}
