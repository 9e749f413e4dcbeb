/*
 * A Blazor page where users in the super or admin role create or edit one sponsor record, with the
 * render tree built by hand instead of in markup. OnParametersSetAsync loads the sponsor named in
 * the route and copies its fields into the form model, or starts a blank sponsor when no id is
 * given. The EditForm binds its text fields to that model, and each keystroke writes back through
 * a ValueChanged callback. On a valid submit the trimmed model values are copied onto the same
 * sponsor object, saved through the data service, and the user is sent to the sponsor list. The
 * sponsor's Id picks the page title, and bButtonDisabled switches the submit button into a saving
 * state.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Stealth.app.Components;
using Stealth.app.Services;
using Stealth.shared.Models;
using MudBlazor;

namespace Stealth.app.Pages;

/// <summary>
/// Both routes lead here; without the id segment sponsorid stays 0, which selects the new-sponsor
/// path.
/// </summary>
[Authorize(Roles = "super,admin")]
[Route("/sponsoredit/{sponsorid:int}")]
[Route("/sponsoredit")]
[Layout(typeof(Stealth.app.Shared.MainLayout))]
public class SponsorEdit : ComponentBase
{
    [Parameter]
    public int sponsorid { get; set; }
    [Inject] private NavigationManager NavManager { get; set; }
    [Inject] private IJSRuntime jsr { get; set; }
    [Inject] private IAccountService _accountService { get; set; }
    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private DataService _ds { get; set; }

    public bool success { get; set; }
    private bool bButtonDisabled { get; set; }

    private Stealth.shared.Models.Sponsors sponsor { get; set; }
    /// <summary>
    /// The form edits this copy, not the sponsor itself. Values reach the sponsor only in
    /// OnValidSubmit, so Back discards any edits.
    /// </summary>
    private Stealth.app.Models.SponsorForm model = new();

    protected override async Task OnParametersSetAsync()
    {
        if (sponsorid != 0)
        {
            // The loaded sponsor is kept so that the save updates this same object, Id included.
            sponsor = await _ds.GetSponsor(sponsorid);
            // Configsid comes from the current account rather than from the stored sponsor, and
            // OnValidSubmit sets it again the same way.
            model.Configsid = _accountService.GetConfigsID();
            model.Businessname = sponsor.Businessname;
            model.Businessdetails = sponsor.Businessdetails;
            model.Headline = sponsor.Headline;
            model.Website = sponsor.Website;
            model.Email = sponsor.Email;
            model.Telno = sponsor.Telno;
            model.Promocode = sponsor.Promocode;
            model.Address = sponsor.Address;
            model.Postcode = sponsor.Postcode;
            model.Mappinurl = sponsor.Mappinurl;
            model.Offers = sponsor.Offers;
            model.Facebook = sponsor.Facebook;
            model.Instagram = sponsor.Instagram;
        }
        else
        {
            // A fresh sponsor has Id 0, which BuildForm reads as "Add new sponsor". The model is
            // left as it is.
            sponsor = new();
        }
    }

    public string errormessage { get; set; } = "";

    /// <summary>
    /// The flags are set and StateHasChanged is called before the await, so the button shows its
    /// spinner while the save runs. Every model field must be non-null at this point, because Trim
    /// is called on each one.
    /// </summary>
    private async void OnValidSubmit(EditContext context)
    {
        success = true;
        bButtonDisabled = true;
        StateHasChanged();

        // This guards against the render running before OnParametersSetAsync has assigned a
        // sponsor.
        if (sponsor == null)
            sponsor = new();
        sponsor.Configsid = _accountService.GetConfigsID();
        sponsor.Businessname = model.Businessname.Trim();
        sponsor.Businessdetails = model.Businessdetails.Trim();
        sponsor.Headline = model.Headline.Trim();
        sponsor.Website = model.Website.Trim();
        sponsor.Email = model.Email.Trim();
        sponsor.Telno = model.Telno.Trim();
        sponsor.Promocode = model.Promocode.Trim();
        sponsor.Address = model.Address.Trim();
        sponsor.Postcode = model.Postcode.Trim();
        sponsor.Mappinurl = model.Mappinurl.Trim();
        sponsor.Offers = model.Offers.Trim();
        sponsor.Facebook = model.Facebook.Trim();
        // Replace removes every "@", not only a leading one. For example, " @my.shop " becomes
        // "my.shop".
        sponsor.Instagram = model.Instagram.Trim().Replace("@", "");

        await _ds.SaveSponsor(sponsor);
        Snackbar.Add("Sponsor Saved", Severity.Success);
        // The page leaves right after the save, so bButtonDisabled is not reset on this path.
        NavManager.NavigateTo("/sponsors", forceLoad: false);
    }

    public void BackClicked()
    {
        NavManager.NavigateTo("/sponsors", forceLoad: false);
    }

    /// <summary>
    /// UserComponent renders first and the EditForm second. The form gets the model, the submit
    /// callback and a child fragment that delegates to BuildForm.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<UserComponent>(0);
        builder.CloseComponent();

        builder.OpenComponent<EditForm>(1);
        builder.AddAttribute(2, "Model", model);
        builder.AddAttribute(3, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
        // The EditContext argument is ignored here; the validator inside BuildForm gets the
        // context that EditForm cascades to it.
        builder.AddAttribute(4, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder => BuildForm(formBuilder)));
        builder.CloseComponent();
    }

    private void BuildForm(RenderTreeBuilder builder)
    {
        // This validator applies the data annotations on SponsorForm, and OnValidSubmit fires only
        // when they all pass.
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();

        // When sponsor is null, null == 0 is false, so the update title is shown.
        if (sponsor?.Id == 0)
        {
            builder.OpenComponent<MudText>(1);
            builder.AddAttribute(2, "Typo", Typo.h6);
            builder.AddAttribute(3, "Class", "mb-1");
            builder.AddAttribute(4, "Color", Color.Primary);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(title => title.AddMarkupContent(0, "<b>Add new sponsor</b>")));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<MudText>(6);
            builder.AddAttribute(7, "Typo", Typo.h4);
            builder.AddAttribute(8, "Class", "mb-1");
            builder.AddAttribute(9, "Color", Color.Primary);
            builder.AddAttribute(10, "ChildContent", (RenderFragment)(title => title.AddMarkupContent(0, "<b>Update Sponsor</b>")));
            builder.CloseComponent();
        }

        // The layout nests a grid, an item and a card. BuildFields fills the card content and
        // BuildActions fills the card actions.
        builder.OpenComponent<MudGrid>(11);
        builder.AddAttribute(12, "ChildContent", (RenderFragment)(grid =>
        {
            grid.OpenComponent<MudItem>(0);
            grid.AddAttribute(1, "xs", 12);
            grid.AddAttribute(2, "sm", 12);
            grid.AddAttribute(3, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudCard>(0);
                item.AddAttribute(1, "Class", "pa-2");
                item.AddAttribute(2, "Elevation", 4);
                item.AddAttribute(3, "ChildContent", (RenderFragment)(card =>
                {
                    card.OpenComponent<MudCardContent>(0);
                    card.AddAttribute(1, "ChildContent", (RenderFragment)BuildFields);
                    card.CloseComponent();

                    card.OpenComponent<MudCardActions>(2);
                    card.AddAttribute(3, "ChildContent", (RenderFragment)BuildActions);
                    card.CloseComponent();
                }));
                item.CloseComponent();
            }));
            grid.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Each field takes its own outer sequence number from 0 to 11. Because AddTextField wraps each
    /// field in a region, the inner numbers 0 to 9 can repeat without clashing.
    /// </summary>
    private void BuildFields(RenderTreeBuilder builder)
    {
        // A null lines value leaves the Lines attribute unset, so MudTextField uses its default.
        // Postcode, for example, asks for exactly one line.
        AddTextField(builder, 0, "Business Name", "mt-0", null, () => model.Businessname, InputType.Text, model.Businessname, value => model.Businessname = value);
        AddTextField(builder, 1, "Offers", "mt-3", 3, () => model.Offers, InputType.Text, model.Offers, value => model.Offers = value);
        AddTextField(builder, 2, "Promo Code", "mt-3", null, () => model.Promocode, InputType.Text, model.Promocode, value => model.Promocode = value);
        AddTextField(builder, 3, "Business Details", "mt-3", 3, () => model.Businessdetails, InputType.Text, model.Businessdetails, value => model.Businessdetails = value);
        AddTextField(builder, 4, "Business Address", "mt-3", 5, () => model.Address, InputType.Text, model.Address, value => model.Address = value);
        AddTextField(builder, 5, "Postcode", "mt-3", 1, () => model.Postcode, InputType.Text, model.Postcode, value => model.Postcode = value);
        AddTextField(builder, 6, "Map Pin Url", "mt-3", 3, () => model.Mappinurl, InputType.Text, model.Mappinurl, value => model.Mappinurl = value, "eg https://maps.google.co.uk/........");
        AddTextField(builder, 7, "Tel No", "mt-3", null, () => model.Telno, InputType.Telephone, model.Telno, value => model.Telno = value);
        AddTextField(builder, 8, "Web Site", "mt-3", null, () => model.Website, InputType.Url, model.Website, value => model.Website = value);
        AddTextField(builder, 9, "Facebook", "mt-3", 3, () => model.Facebook, InputType.Url, model.Facebook, value => model.Facebook = value);
        AddTextField(builder, 10, "Instagram", "mt-3", null, () => model.Instagram, InputType.Text, model.Instagram, value => model.Instagram = value);
        AddTextField(builder, 11, "Email Address", "mt-3", null, () => model.Email, InputType.Email, model.Email, value => model.Email = value);

        // The error text appears under the fields. With its initial empty string it shows nothing.
        builder.OpenComponent<MudText>(12);
        builder.AddAttribute(13, "Color", Color.Error);
        builder.AddAttribute(14, "ChildContent", (RenderFragment)(text => text.AddContent(0, errormessage)));
        builder.CloseComponent();
    }

    private void AddTextField(RenderTreeBuilder builder, int sequence, string label, string cssClass, int? lines, Expression<Func<string>> field, InputType inputType, string value, Action<string> setValue, string helperText = null)
    {
        // The region gives this field its own sequence numbering. The fixed numbers also keep the
        // diff stable when the optional Lines (3) or HelperText (5) attributes are skipped.
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTextField<string>>(0);
        builder.AddAttribute(1, "Label", label);
        builder.AddAttribute(2, "Class", cssClass);
        if (lines.HasValue)
            builder.AddAttribute(3, "Lines", lines.Value);
        builder.AddAttribute(4, "Variant", Variant.Outlined);
        if (helperText != null)
            builder.AddAttribute(5, "HelperText", helperText);
        // The For expression ties this field to its model property, so the validation messages for
        // that property show on it.
        builder.AddAttribute(6, "For", field);
        builder.AddAttribute(7, "InputType", inputType);
        builder.AddAttribute(8, "Value", value);
        // Value together with this callback forms a two-way binding. Creating the callback with
        // this as receiver makes the page re-render after each change.
        builder.AddAttribute(9, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Back only navigates and never saves. The submit button relies on the EditForm, which
    /// validates before calling OnValidSubmit.
    /// </summary>
    private void BuildActions(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudButton>(0);
        builder.AddAttribute(1, "Variant", Variant.Filled);
        builder.AddAttribute(2, "Color", Color.Secondary);
        builder.AddAttribute(3, "Class", "ml-auto");
        builder.AddAttribute(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, BackClicked));
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Back")));
        builder.CloseComponent();

        builder.OpenComponent<MudSpacer>(6);
        builder.CloseComponent();

        builder.OpenComponent<MudButton>(7);
        builder.AddAttribute(8, "ButtonType", ButtonType.Submit);
        // Once a valid submit starts, the button is disabled so the same form cannot be submitted
        // again while the save is pending.
        builder.AddAttribute(9, "Disabled", bButtonDisabled);
        builder.AddAttribute(10, "Variant", Variant.Filled);
        builder.AddAttribute(11, "Color", Color.Primary);
        builder.AddAttribute(12, "Class", "ml-auto");
        builder.AddAttribute(13, "ChildContent", (RenderFragment)(content =>
        {
            // The button content follows the same flag: a small spinner with "Saving" while
            // disabled, and the "Update Sponsor" label otherwise.
            if (bButtonDisabled)
            {
                content.OpenComponent<MudProgressCircular>(0);
                content.AddAttribute(1, "Class", "ms-n1");
                content.AddAttribute(2, "Size", Size.Small);
                content.AddAttribute(3, "Indeterminate", true);
                content.CloseComponent();

                content.OpenComponent<MudText>(4);
                content.AddAttribute(5, "Class", "ms-2");
                content.AddAttribute(6, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Saving")));
                content.CloseComponent();
            }
            else
            {
                content.OpenComponent<MudText>(7);
                content.AddAttribute(8, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Update Sponsor")));
                content.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }
}
