// Stand-in for the framework's client side: a modal manager, a table and a select filled from a JSON list.
const $ = id => document.getElementById(id);
const abp = {
    query(form, extra) {
        const query = new URLSearchParams(extra);
        for (const [name, value] of form ? new FormData(form) : []) {
            if (value && !name.startsWith('__')) query.set(name.split('.').pop(), value);
        }
        return query;
    },
    async list(url, form, extra) {
        const response = await fetch(url + '?' + abp.query(form, extra));
        return response.ok ? (await response.json()).items : [];
    },
    // Fills the table's body from the list, one cell per header cell: its data-field, or the action's element.
    table(table, url, form, extra, action) {
        const fields = [...table.tHead.rows[0].cells].map(cell => cell.dataset.field);
        const load = async () => {
            const rows = (await abp.list(url, form, extra)).map(item => {
                const row = document.createElement('tr');
                for (const field of fields) row.insertCell().append(field ? item[field] ?? '' : action?.(item) ?? '');
                return row;
            });
            table.tBodies[0].replaceChildren(...rows);
        };
        if (form) form.onchange = form.onsubmit = event => { event.preventDefault(); load(); };
        load();
        return load;
    },
    async fill(select, url, text, value) {
        for (const item of await abp.list(url)) select.add(new Option(item[text], item[value]));
    },
    button(text, onclick) {
        const button = document.createElement('button');
        button.type = 'button';
        button.textContent = text;
        button.onclick = onclick;
        return button;
    },
    // Shows a modal page in a dialog and posts its form; a 204 closes it and calls onSaved, another answer is shown.
    async modal(url, onSaved) {
        const dialog = document.createElement('dialog');
        const response = await fetch(url);
        // Sent to sign in: sign in, then come back to this page.
        if (response.redirected) return location.assign(new URL(response.url).pathname + '?ReturnUrl=' + encodeURIComponent(location.pathname + location.search));
        dialog.innerHTML = await response.text();
        const error = document.createElement('pre');
        error.textContent = response.ok ? '' : response.status + ' ' + response.statusText;
        dialog.append(error, abp.button('×', () => dialog.remove()));
        document.body.append(dialog);
        dialog.showModal();
        const form = dialog.querySelector('form');
        if (form) form.onsubmit = async event => {
            event.preventDefault();
            const answer = await fetch(url, { method: 'POST', body: new FormData(form) });
            if (answer.status == 204) {
                dialog.remove();
                onSaved();
            } else error.textContent = answer.status + ' ' + await answer.text();
        };
        return dialog;
    }
};
