/*
 * A Blazor page for editing one member's details, built in code rather than markup. When its
 * parameters are set, it checks that the viewer may edit the requested record, then copies that
 * record into an AccountForm that the text fields read from and write to. On a valid submit it
 * loads the stored record again and copies the form values over it. It then stamps the update time
 * and the editor's id, saves, and returns to the member view. Until the record has loaded, the
 * page shows a progress bar instead of the form.
 */
using System.Linq.Expressions;
using Stealth.shared.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Stealth.app.Components;
using Stealth.app.Services;
using Stealth.app.Models;
using Stealth.app.Shared;

namespace Stealth.app.Pages;

/// <summary>
/// The bare /account route leaves userdetailsid at 0, which CanEdit rejects, so that route always
/// redirects to /accountview.
/// </summary>
[Authorize]
[Route("/account")]
[Route("/account/{userdetailsid:int}")]
[Layout(typeof(MainLayout))]
public class AccountEditPage : ComponentBase
{
    [Parameter]
    public int userdetailsid { get; set; }

    [CascadingParameter] private Task<AuthenticationState> authenticationState { get; set; }
    [Inject] private NavigationManager NavManager { get; set; }
    [Inject] private IJSRuntime jsr { get; set; }
    [Inject] private IAccountService _accountService { get; set; }
    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private DataService _ds { get; set; }

    /// <summary>
    /// Holds copies of the loaded values, so editing a field changes only this model and not
    /// userdetail until the form is submitted.
    /// </summary>
    AccountForm model = new();

    public bool success { get; set; }
    public string errormessage { get; set; }= "";

    /// <summary>
    /// Drives both the submit button's Disabled attribute and its swap to a "Saving" spinner.
    /// </summary>
    private bool bButtonDisabled { get; set; }
    /// <summary>
    /// Stays null until a permitted load completes; BuildRenderTree uses null to mean "still
    /// loading".
    /// </summary>
    Userdetails userdetail { get; set; }
    int accountid { get; set; }


    /// <summary>
    /// Runs on every parameter change, so moving from /account/5 to /account/7 on the same
    /// component repeats the permission check and refills the model.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        // Checked before loading anything, so a viewer without permission is redirected and
        // userdetail is never filled.
        if (! await CanEdit())
        {
            NavManager.NavigateTo("/accountview", false, false);
            return;
        }

        userdetail = await _ds.GetUserDetails(userdetailsid); //get this users details

        //populate using the results
        model.Id 		= userdetail.Id;
        model.Configsid 	= userdetail.Configsid;
        model.Email 		= userdetail.Email;
        model.Nickname 		= userdetail.Nickname;
        model.Firstname 	= userdetail.Firstname;
        model.Lastname 		= userdetail.Lastname;
        model.Instagram 	= userdetail.Instagram;
        model.Facebook 		= userdetail.Facebook;
        model.Website 		= userdetail.Website;
        model.S3idavatar 	= userdetail.S3idavatar;
        model.S3idphoto 	= userdetail.S3idphoto;
        model.About 		= userdetail.About;
        model.Previouscars 	= userdetail.Previouscars;
        model.Occupation 	= userdetail.Occupation;
        model.Employer 		= userdetail.Employer;

    }

    /// <summary>
    /// Grants edit rights when the route id is the caller's own details id or the caller has the
    /// admin or super role. For example, with accountid 12, a route id of 12 returns true, while 15
    /// without either role returns false. As a side effect, it stores accountid.
    /// </summary>
    async Task<bool> CanEdit()
    {
        // Zero is the value the parameter keeps when the page is reached through the plain
        // /account route.
        if (userdetailsid == 0) return false;

        accountid = await _accountService.GetUserDetailsID();

        var authstate = await authenticationState;
        var user = authstate.User;

        // The owner may always edit their own record, without any role check.
        if (accountid == userdetailsid) return true;

        if (user.IsInRole("admin") || user.IsInRole("super")) return true;

        return false;
    }

    /// <summary>
    /// StateHasChanged is called before the first await so the disabled button and spinner render
    /// at once, while the load and save are still pending.
    /// </summary>
    async void OnValidSubmit(EditContext context)
    {
        success = true;
        bButtonDisabled = true;
        StateHasChanged();

        // Fetches a fresh copy by model.Id instead of reusing userdetail, so the record being
        // saved comes from the current stored version.
        var ud = await _ds.GetUserDetails(model.Id); //get the uses details

        //save these (all but timeupdated and updatedbyuserid)
        ud.Id 			= model.Id;
        ud.Configsid 		= model.Configsid;
        ud.Email 		= model.Email;
        ud.Nickname 		= model.Nickname;
        ud.Firstname 		= model.Firstname;
        ud.Lastname 		= model.Lastname;
        ud.Instagram 		= model.Instagram;
        ud.Facebook 		= model.Facebook;
        ud.Website 		= model.Website;
        ud.S3idavatar 		= model.S3idavatar;
        ud.S3idphoto 		= model.S3idphoto;
        ud.About 		= model.About;
        ud.Previouscars 	= model.Previouscars;
        ud.Occupation 		= model.Occupation;
        ud.Employer 		= model.Employer;
        
        // Local server time, not UTC.
        ud.Timeupdated      = DateTime.Now;
        // Records the signed-in account as the editor. This differs from model.Id when an admin or
        // super user edits someone else.
        ud.Updatedbyuserid	= await _accountService.GetUserDetailsID();

        await _ds.SaveUserDetails(ud);

        Snackbar.Add("Member updated", Severity.Success);
        // The flag is cleared before navigating away, so the button is usable again if the page is
        // rendered once more.
        bButtonDisabled = false;
        NavManager.NavigateTo("/accountview/" + model.Id.ToString(), false, false); //go back to the member page
    }

    public void BackClicked()
    {
        NavManager.NavigateTo("/accountview/" + model.Id.ToString(), false, false); //go back to the member page
    }

    /// <summary>
    /// Sequence numbers are fixed constants for each call site so the renderer can match frames
    /// between renders. The early return keeps the form out of the tree while the record loads.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<UserComponent>(0);
        builder.CloseComponent();

        builder.OpenComponent<PageTitle>(1);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(title => title.AddContent(0, "Update Account")));
        builder.CloseComponent();

        // Only users in the super or admin roles see this extra Back button at the top of the
        // page.
        builder.OpenComponent<AuthorizeView>(3);
        builder.AddAttribute(4, "Roles", "super,admin");
        builder.AddAttribute(5, "Authorized", (RenderFragment<AuthenticationState>)(state => authorized =>
        {
            authorized.OpenComponent<MudButton>(0);
            authorized.AddAttribute(1, "Variant", Variant.Filled);
            authorized.AddAttribute(2, "Class", "ml-auto mt-1");
            authorized.AddAttribute(3, "Size", Size.Small);
            authorized.AddAttribute(4, "Color", Color.Info);
            authorized.AddAttribute(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, BackClicked));
            authorized.AddAttribute(6, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Back")));
            authorized.CloseComponent();
        }));
        builder.CloseComponent();

        if (userdetail == null)
        {
            builder.OpenComponent<MudProgressLinear>(6);
            builder.AddAttribute(7, "Color", Color.Primary);
            builder.AddAttribute(8, "Indeterminate", true);
            builder.AddAttribute(9, "Class", "my-7");
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<EditForm>(10);
        builder.AddAttribute(11, "Model", model);
        builder.AddAttribute(12, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
        // The editContext argument is ignored; the lambda just hands back BuildFormContent as the
        // form's child content.
        builder.AddAttribute(13, "ChildContent", (RenderFragment<EditContext>)(editContext => BuildFormContent));
        builder.CloseComponent();
    }

    /// <summary>
    /// The validator comes first so that the DataAnnotations rules on AccountForm are checked on
    /// submit. The layout nests a grid, then an item, then a card holding the content and the
    /// actions.
    /// </summary>
    void BuildFormContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();

        builder.OpenComponent<MudText>(1);
        builder.AddAttribute(2, "Typo", Typo.h4);
        builder.AddAttribute(3, "Class", "mb-1");
        builder.AddAttribute(4, "Color", Color.Primary);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddMarkupContent(0, "<b>Update Account</b>")));
        builder.CloseComponent();

        builder.OpenComponent<MudGrid>(6);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(grid =>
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
                    // The method group is cast to RenderFragment, so the card content is rebuilt
                    // from the model on each render.
                    card.AddAttribute(1, "ChildContent", (RenderFragment)BuildCardContent);
                    card.CloseComponent();

                    card.OpenComponent<MudCardActions>(2);
                    card.AddAttribute(3, "ChildContent", (RenderFragment)BuildCardActions);
                    card.CloseComponent();
                }));
                item.CloseComponent();
            }));
            grid.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Each field gets its own outer sequence number. AddTextField wraps each field in a region, so
    /// the inner attribute numbers can repeat safely.
    /// </summary>
    void BuildCardContent(RenderTreeBuilder builder)
    {
        // Only Nick Name and Email are marked Required on the input itself. Any other rules come
        // from the validator.
        AddTextField(builder, 0, "Nick Name", () => model.Nickname, model.Nickname, value => model.Nickname = value, required: true);
        AddTextField(builder, 1, "Email", () => model.Email, model.Email, value => model.Email = value, required: true);
        AddTextField(builder, 2, "First Name", () => model.Firstname, model.Firstname, value => model.Firstname = value);
        AddTextField(builder, 3, "Last Name", () => model.Lastname, model.Lastname, value => model.Lastname = value);
        AddTextField(builder, 4, "About", () => model.About, model.About, value => model.About = value, lines: 3);
        AddTextField(builder, 5, "Previous Cars", () => model.Previouscars, model.Previouscars, value => model.Previouscars = value, lines: 3);
        AddTextField(builder, 6, "Occupation", () => model.Occupation, model.Occupation, value => model.Occupation = value, lines: 1);
        AddTextField(builder, 7, "Employer", () => model.Employer, model.Employer, value => model.Employer = value, lines: 1);
        AddTextField(builder, 8, "Facebook", () => model.Facebook, model.Facebook, value => model.Facebook = value, lines: 3, helperText: "User name or url");
        AddTextField(builder, 9, "Instagram", () => model.Instagram, model.Instagram, value => model.Instagram = value, lines: 3, helperText: "User name or url");
        AddTextField(builder, 10, "Web Site", () => model.Website, model.Website, value => model.Website = value, inputType: InputType.Url);

        builder.OpenComponent<MudText>(11);
        builder.AddAttribute(12, "Color", Color.Error);
        // Shows errormessage in error colour below the fields. It starts as an empty string, so
        // nothing shows by default.
        builder.AddAttribute(13, "ChildContent", (RenderFragment)(text => text.AddContent(0, errormessage)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders one outlined MudTextField bound to a model property. The field expression lets
    /// validation messages attach to that property. Optional attributes are added only when they
    /// differ from the default, so lines of 0 leaves Lines unset.
    /// </summary>
    void AddTextField(RenderTreeBuilder builder, int sequence, string label, Expression<Func<string>> field, string value, Action<string> setValue,
        int lines = 0, string helperText = null, InputType inputType = InputType.Text, bool required = false)
    {
        // The region gives this field its own sequence space, so the inner numbers 0 to 10 do not
        // collide across the eleven calls.
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTextField<string>>(0);
        builder.AddAttribute(1, "Label", label);
        builder.AddAttribute(2, "Class", "mt-3");
        builder.AddAttribute(3, "Variant", Variant.Outlined);
        if (lines > 0) builder.AddAttribute(4, "Lines", lines);
        if (helperText != null) builder.AddAttribute(5, "HelperText", helperText);
        builder.AddAttribute(6, "For", field);
        builder.AddAttribute(7, "InputType", inputType);
        if (required) builder.AddAttribute(8, "Required", true);
        // Value is the model's value when the tree is built, so each render shows the model's
        // current contents.
        builder.AddAttribute(9, "Value", value);
        // Each edit runs setValue, which writes straight into the model property; the callback
        // targets this component, which then re-renders.
        builder.AddAttribute(10, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Builds the card footer: a Back button on the left, a spacer, and the submit button on the
    /// right.
    /// </summary>
    void BuildCardActions(RenderTreeBuilder builder)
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
        // Disabling the button while saving blocks a second submit until OnValidSubmit clears the
        // flag.
        builder.AddAttribute(9, "Disabled", bButtonDisabled);
        builder.AddAttribute(10, "Variant", Variant.Filled);
        builder.AddAttribute(11, "Color", Color.Primary);
        builder.AddAttribute(12, "Class", "ml-auto");
        builder.AddAttribute(13, "ChildContent", (RenderFragment)(content =>
        {
            // While saving, the button shows a small spinner and "Saving"; otherwise it shows
            // "Update Account".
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
                return;
            }

            content.OpenComponent<MudText>(7);
            content.AddAttribute(8, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Update Account")));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
